// Combine step of the bloom chain: the scene times sceneIntensity plus bloomFactor times the
// blurred steps, step 0 weighed 1 and step i weighed bloomWidth to the power i. BLOOM_STEPS
// (1 to 5) is defined in front of this text when it is compiled.

#define LINEAR_SAMPLER(name, tex) sampler2D name = sampler_state \
{ \
    Texture = <tex>; \
    MinFilter = Linear; \
    MagFilter = Linear; \
    AddressU = Clamp; \
    AddressV = Clamp; \
}

texture texFrameBuffer;
LINEAR_SAMPLER(frameBufferSampler, texFrameBuffer);
texture texBloom0;
LINEAR_SAMPLER(bloomSampler0, texBloom0);
#if BLOOM_STEPS > 1
texture texBloom1;
LINEAR_SAMPLER(bloomSampler1, texBloom1);
#endif
#if BLOOM_STEPS > 2
texture texBloom2;
LINEAR_SAMPLER(bloomSampler2, texBloom2);
#endif
#if BLOOM_STEPS > 3
texture texBloom3;
LINEAR_SAMPLER(bloomSampler3, texBloom3);
#endif
#if BLOOM_STEPS > 4
texture texBloom4;
LINEAR_SAMPLER(bloomSampler4, texBloom4);
#endif

// Half a texel of the frame and of each step, to align texels to pixels.
float2 frameBufferTexCoordOffset;
float2 bloomTexCoordOffset[BLOOM_STEPS];

float bloomFactor = 1.0f;
// 0 keeps the finest step only, 1 weighs all steps alike.
float bloomWidth = 0.5f;
float sceneIntensity = 1.0f;

float4 CombinePS(float2 texCoord : TEXCOORD0) : COLOR0
{
    float4 bloom = tex2D(bloomSampler0, texCoord + bloomTexCoordOffset[0]);
    float weight = 1.0f;
#if BLOOM_STEPS > 1
    weight *= bloomWidth;
    bloom += tex2D(bloomSampler1, texCoord + bloomTexCoordOffset[1]) * weight;
#endif
#if BLOOM_STEPS > 2
    weight *= bloomWidth;
    bloom += tex2D(bloomSampler2, texCoord + bloomTexCoordOffset[2]) * weight;
#endif
#if BLOOM_STEPS > 3
    weight *= bloomWidth;
    bloom += tex2D(bloomSampler3, texCoord + bloomTexCoordOffset[3]) * weight;
#endif
#if BLOOM_STEPS > 4
    weight *= bloomWidth;
    bloom += tex2D(bloomSampler4, texCoord + bloomTexCoordOffset[4]) * weight;
#endif
    return tex2D(frameBufferSampler, texCoord + frameBufferTexCoordOffset) * sceneIntensity
        + bloomFactor * bloom;
}

technique Combine
{
    pass P0
    {
        PixelShader = compile ps_2_0 CombinePS();
    }
}
