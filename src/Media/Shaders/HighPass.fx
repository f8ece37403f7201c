// High-pass step of the bloom chain: keeps what is brighter than the threshold, scaled back to
// the full range.

float highPassThreshold = 0.5f;

// The quad's texture, on sampler stage 0.
sampler2D sourceSampler : register(s0);

float4 HighPassPS(float2 texCoord : TEXCOORD0) : COLOR0
{
    float4 colour = tex2D(sourceSampler, texCoord);
    return saturate((colour - highPassThreshold) / (1.0f - highPassThreshold));
}

technique HighPass
{
    pass P0
    {
        PixelShader = compile ps_2_0 HighPassPS();
    }
}
