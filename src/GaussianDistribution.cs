using System;

namespace Bloom
{
    /// <summary>
    /// The normal distribution of a given sigma, sampled for the taps of a Gaussian blur.
    /// </summary>
    class GaussianDistribution
    {
        private float sigma;

        public GaussianDistribution(float sigma)
        {
            this.sigma = sigma;
        }

        /// <summary>
        /// Gets the weights of a blur with the given number of taps: [0] for the centre tap and the
        /// rest going outward, scaled so that the centre plus twice the others is 1.
        /// </summary>
        /// <param name="taps">The odd number of taps.</param>
        /// <returns>taps / 2 + 1 weights.</returns>
        public float[] GetWeightArray(int taps)
        {
            float[] weights = new float[taps / 2 + 1];
            float sum = 0.0f;
            for (int i = 0; i < weights.Length; i++)
            {
                weights[i] = (float)(Math.Exp(-(i * i) / (2.0 * sigma * sigma)) / (Math.Sqrt(2.0 * Math.PI) * sigma));
                sum += (i == 0 ? 1 : 2) * weights[i];
            }
            for (int i = 0; i < weights.Length; i++)
            {
                weights[i] /= sum;
            }
            return weights;
        }
    }
}
