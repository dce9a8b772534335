using System;

namespace Util
{
    // Smooth, repeatable 3D Perlin gradient noise
    public static class Noise
    {
        // Lattice permutation, shuffled once with a fixed seed and doubled to skip wrapping
        static readonly int[] perm = Permutation();

        static int[] Permutation()
        {
            var random = new Random(1);
            int[] p = new int[512];
            for (int i = 0; i < 256; ++i)
                p[i] = i;
            for (int i = 255; i > 0; --i)
            {
                int j = random.Next(i + 1);
                (p[i], p[j]) = (p[j], p[i]);
            }
            Array.Copy(p, 0, p, 256, 256);
            return p;
        }

        // Noise at a point, in [0, 1]
        public static float GetNoise(float x, float y, float z)
        {
            int X = (int)MathF.Floor(x) & 255, Y = (int)MathF.Floor(y) & 255, Z = (int)MathF.Floor(z) & 255;
            x -= MathF.Floor(x);
            y -= MathF.Floor(y);
            z -= MathF.Floor(z);
            float u = Fade(x), v = Fade(y), w = Fade(z);
            int a = perm[X] + Y, aa = perm[a] + Z, ab = perm[a + 1] + Z;
            int b = perm[X + 1] + Y, ba = perm[b] + Z, bb = perm[b + 1] + Z;

            float n = Lerp(w, Lerp(v, Lerp(u, Grad(perm[aa], x, y, z), Grad(perm[ba], x - 1, y, z)),
                                      Lerp(u, Grad(perm[ab], x, y - 1, z), Grad(perm[bb], x - 1, y - 1, z))),
                              Lerp(v, Lerp(u, Grad(perm[aa + 1], x, y, z - 1), Grad(perm[ba + 1], x - 1, y, z - 1)),
                                      Lerp(u, Grad(perm[ab + 1], x, y - 1, z - 1), Grad(perm[bb + 1], x - 1, y - 1, z - 1))));
            return Math.Clamp((n + 1.0f) * 0.5f, 0.0f, 1.0f);
        }

        // 6t^5 - 15t^4 + 10t^3: smooth at the lattice
        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

        static float Lerp(float t, float a, float b) => a + t * (b - a);

        // Dot product with one of twelve edge gradients picked by the hash
        static float Grad(int hash, float x, float y, float z)
        {
            int h = hash & 15;
            float u = h < 8 ? x : y, v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }
    }
}
