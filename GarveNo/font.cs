/*
 * Wraps one SpriteFont, loaded by asset name through BraroVia's content manager on construction.
 */
namespace GarveNo
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	class font
	{
		public SpriteFont mfont;
		public int index;

		public font(string file)
		{
			mfont = BraroVia.gmContent.Load<SpriteFont>(file);
		}
	}
}
