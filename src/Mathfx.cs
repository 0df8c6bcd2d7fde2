using UnityEngine;

/// <summary>
/// Math functions.
/// </summary>
public class Mathfx
{
    /// <summary>
    /// Returns a smooth falloff. The further away the point is, the smaller it will be 
    /// Useful to simulate explosion forces.
    /// </summary>
    public static float GaussFalloff(float distance, float inRadius)
    {
        // Falls off from about 0.94 at distance zero towards 0 as distance passes inRadius;
        // Clamp01 keeps the result inside 0 to 1.
        return Mathf.Clamp01(Mathf.Pow(360, -Mathf.Pow(distance / inRadius, 2.5f) - 0.01f));
    }

    /// <summary>
    /// Returns the nearest point on a line.
    /// </summary>
    public static Vector2 NearestPointStrict(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
    {
        Vector2 lineDirection = lineEnd - lineStart;
        Vector2 normalized = Normalize(lineDirection);
        float closestPoint = Vector2.Dot(point - lineStart, normalized) / Vector2.Dot(normalized, normalized);
        return lineStart + Mathf.Clamp(closestPoint, 0.0f, lineDirection.magnitude) * normalized;
    }

    /// <summary>
    /// Normalize the specified vector2.
    /// </summary>
    /// <param name='p'>
    /// Vector2.
    /// </param>
    static Vector2 Normalize(Vector2 p)
    {
        float m = p.magnitude;
        return p / m;
    }

    /// <summary>
    /// Averages the colour of a texture, returns the actual number between white (totally unalignned pixels) and black (all aligned pixels)
    /// </summary>
    /// <returns>The colour.</returns>
    /// <param name="texture">Texture.</param>
    public static float averageColour(Texture2D texture)
    {
        int i = 0;
        float val = 0;
        int width = texture.width;
        int height = texture.height;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Color col = texture.GetPixel(x, y);
                //Convert the colour to grayscale
                val += col.grayscale;

                i++;

            }
        }
        // Averages over width times height pixels; a 4x4 texture divides the sum by 16.
        val /= i;

        // Inverted so an all-white texture returns 0 and an all-black one returns 1.
        return (1f - val);

    }
}
