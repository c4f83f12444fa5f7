using UnityEngine;

public static class Texture2DIO
{
    /// <summary>
    /// Gives each fully transparent pixel the average colour of its opaque neighbours, keeping it
    /// transparent, so filtering at the edges does not bleed a dark fringe. Returns the texture.
    /// </summary>
    public static Texture2D FixTransparency(Texture2D texture)
    {
        Color[] source = texture.GetPixels();
        Color[] pixels = texture.GetPixels();
        int w = texture.width, h = texture.height;
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                if (source[y * w + x].a > 0)
                {
                    continue;
                }
                Color sum = Color.clear;
                int count = 0;
                for (int ny = Mathf.Max(y - 1, 0); ny <= Mathf.Min(y + 1, h - 1); ny++)
                {
                    for (int nx = Mathf.Max(x - 1, 0); nx <= Mathf.Min(x + 1, w - 1); nx++)
                    {
                        if (source[ny * w + nx].a > 0)
                        {
                            sum += source[ny * w + nx];
                            count++;
                        }
                    }
                }
                if (count > 0)
                {
                    Color average = sum * (1f / count);
                    pixels[y * w + x] = new Color(average.r, average.g, average.b, 0);
                }
            }
        }
        texture.SetPixels(pixels);
        texture.Apply();
        return texture;
    }
}
