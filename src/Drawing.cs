/*
 * Static brush helpers that paint onto a Texture2D. Paint stamps a soft round dab, and PaintLine
 * paints a soft stroke along a segment. Both clamp a bounding box to the texture and read that
 * block with GetPixels. They blend each pixel toward col by Gaussian falloff times hardness, or
 * just overwrite it when simplify is set. Neither calls Apply, so the caller must apply the
 * texture to see the change.
 */
using UnityEngine;

public class Drawing
{
	static readonly Vector2 half = Vector2.one*0.5f;
	

    public static void Paint(Vector2 pos, Vector2 size, float hardness, Color col, Texture2D tex, bool simplify = false)
	{
		// The radius is half the larger dimension, so the dab stays round: size (10,4) gives rad
		// 5.
		float rad = Mathf.Max(size.x, size.y) / 2f;
		Vector2 min = new Vector2(
			 Mathf.Clamp(pos.x - size.x / 2f, 0, tex.width),
			 Mathf.Clamp(pos.y - size.y / 2f, 0, tex.height));
		Vector2 max = new Vector2(
			Mathf.Clamp(pos.x + size.x / 2f, 0, tex.width),
			Mathf.Clamp(pos.y + size.y / 2f, 0, tex.height));

		// Example: min.x 2.5 and max.x 7.5 give width 5, and the block starts at the truncated
		// column 2.
		int width = Mathf.CeilToInt(max.x - min.x);
		int height = Mathf.CeilToInt(max.y - min.y);
		
		// The radius is padded by one pixel before squaring, so edge pixels still reach the
		// falloff.
		var sqrRad = (rad + 1) * (rad + 1);

		Color[] pixels = tex.GetPixels((int) min.x, (int) min.y, width, height, 0);
		for (int py = 0; py < height; py++)
		{
			for (int px = 0; px < width; px++)
			{
				Vector2 p = new Vector2(px, py) + min;
				
				Vector2 pixelCenter = p + half;
				// With simplify, the distance is forced to 0 and the test never skips, so the
				// whole clamped rectangle is filled with col.
				float sqrMag = simplify ? 0 : (pixelCenter - pos).sqrMagnitude;
				if(sqrMag > sqrRad) continue;
				Color mix;
				if (simplify)
				{
					mix = col;
				}
				else
				{
					// sqrMag now holds the blend weight, and the distance is measured from the
					// pixel corner p rather than its center.
					sqrMag = Mathfx.GaussFalloff(Vector2.Distance(p, pos), rad) * hardness;
					if(sqrMag > 0)	mix = Color.Lerp(pixels[py * width + px], col, sqrMag);
					else mix = pixels[py * width + px];
				}
				pixels[py * width + px] = mix;
			}
		}
		tex.SetPixels((int) min.x, (int) min.y, width, height, pixels);
	}

	public static void PaintLine(Vector2 from, Vector2 to, Vector2 size, float hardness, Color col, Texture2D tex, bool simplify = false)
	{
		// size is halved so it acts as the full brush extent, matching Paint: size (10,4) gives
		// rad 5.
		size /= 2;
		float rad = Mathf.Max(size.x, size.y);
		float minY = Mathf.Clamp(Mathf.Min(from.y, to.y) - size.y, 0, tex.height);
		float minX = Mathf.Clamp(Mathf.Min(from.x, to.x) - size.x, 0, tex.width);
		float maxY = Mathf.Clamp(Mathf.Max(from.y, to.y) + size.y, 0, tex.height);
		float maxX = Mathf.Clamp(Mathf.Max(from.x, to.x) + size.x, 0, tex.width);

		int width = Mathf.CeilToInt(maxX - minX);
		int height = Mathf.CeilToInt(maxY - minY);
		var sqrRad = (rad + 1) * (rad + 1);

		Color[] pixels = tex.GetPixels((int)minX, (int)minY, width, height, 0);
		Vector2 min = new Vector2(minX, minY);
		for (int py = 0; py < height; py++)
		{
			for (int px = 0; px < width; px++)
			{
				Vector2 p = min + new Vector2(px, py);
				// p becomes its offset from the point NearestPointStrict returns for the segment,
				// so the test and the falloff use distance to the stroke.
				p -= Mathfx.NearestPointStrict(from, to, p);
				float sqrMag = simplify ? 0 : p.sqrMagnitude;
				if(sqrMag > sqrRad) continue;
				Color mix;
				if (simplify)
				{
					mix = col;
				}
				else
				{
					sqrMag = Mathfx.GaussFalloff(Mathf.Sqrt(sqrMag), rad) * hardness;
					if(sqrMag > 0) mix = Color.Lerp(pixels[py * width + px], col, sqrMag);
					else mix = pixels[py * width + px];
				}
				pixels[py * width + px] = mix;
			}
		}
		tex.SetPixels((int)min.x, (int)min.y, width, height, pixels);
	}
}
