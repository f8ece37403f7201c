// Two-pass Gaussian blur of the bloom chain: pass 0 blurs across, pass 1 down. TAPS (5, 7 or 9)
// is defined in front of this text when it is compiled.

float centerTapWeight;
// 5 taps: the weights of the offsets -2, -1, +1 and +2; 7 and 9 taps: the weights of the
// offsets 1 to 3 or 1 to 4, used on both sides.
#if TAPS == 7
float3 tapWeights;
#else
float4 tapWeights;
#endif
// The size of one texel of the source in texture coordinates.
float2 texelSize;

// The quad's texture, on sampler stage 0.
sampler2D sourceSampler : register(s0);

float4 Blur(float2 texCoord, float2 step)
{
    float4 sum = tex2D(sourceSampler, texCoord) * centerTapWeight;
#if TAPS == 5
    sum += tex2D(sourceSampler, texCoord - 2 * step) * tapWeights.x;
    sum += tex2D(sourceSampler, texCoord - step) * tapWeights.y;
    sum += tex2D(sourceSampler, texCoord + step) * tapWeights.z;
    sum += tex2D(sourceSampler, texCoord + 2 * step) * tapWeights.w;
#else
    for (int i = 0; i < TAPS / 2; i++)
    {
        sum += (tex2D(sourceSampler, texCoord - (i + 1) * step)
            + tex2D(sourceSampler, texCoord + (i + 1) * step)) * tapWeights[i];
    }
#endif
    return sum;
}

float4 BlurAcrossPS(float2 texCoord : TEXCOORD0) : COLOR0
{
    return Blur(texCoord, float2(texelSize.x, 0));
}

float4 BlurDownPS(float2 texCoord : TEXCOORD0) : COLOR0
{
    return Blur(texCoord, float2(0, texelSize.y));
}

technique GaussianBlur
{
    pass P0
    {
        PixelShader = compile ps_2_0 BlurAcrossPS();
    }
    pass P1
    {
        PixelShader = compile ps_2_0 BlurDownPS();
    }
}
