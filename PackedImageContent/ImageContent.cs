/*
 * Reads a packed block of named images from a content stream and turns them into pixel arrays that
 * can be looked up by name. ImageBlockContentReader decodes each entry's name, optional hull
 * points, size and four separate colour channels into an ImageDataContent, and collects these in
 * an ImageBlockContent. ToImageBlock then interleaves each entry's channels into a Color array and
 * stores the result in an ImageBlock dictionary, where names must be unique.
 */
using System.Collections.Generic;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace PackedImageContent
{
    public class ImageBlockContent
    {
        public List<ImageDataContent> imageDataContent = new List<ImageDataContent>();
        public void Add(ImageDataContent image)
        {
            imageDataContent.Add(image);
        }
        /// <summary>
        /// Builds one ImageData per entry in list order; ImageBlock.Add throws on a repeated name,
        /// so two entries with the same name abort the whole conversion.
        /// </summary>
        public ImageBlock ToImageBlock()
        {
            ImageBlock imageBlock = new ImageBlock();
            foreach (ImageDataContent idc in imageDataContent)
            {
                imageBlock.Add(idc.name, new ImageData(idc.width, idc.height, idc.ConvertToColor(), idc.hull));
            }
            return imageBlock;
        }
    }
    public class ImageDataContent
    {
        public string name;
        public ushort width;
        public ushort height;
        public byte[] redChannel;
        public byte[] greenChannel;
        public byte[] blueChannel;
        public byte[] alphaChannel;
        public Point[] hull;
        public ImageDataContent(string name, ushort width, ushort height, byte[] redChannel, byte[] greenChannel,
            byte[] blueChannel, byte[] alphaChannel, Point[] hull)
        {
            this.name = name;
            this.width = width;
            this.height = height;
            this.redChannel = redChannel;
            this.greenChannel = greenChannel;
            this.blueChannel = blueChannel;
            this.alphaChannel = alphaChannel;
            this.hull = hull;
        }
        /// <summary>
        /// Combines the four planar channels index by index into one Color per pixel; each channel
        /// needs at least width * height bytes, e.g. a 4x3 image reads indices 0 to 11, or indexing
        /// throws.
        /// </summary>
        public Color[] ConvertToColor()
        {
            Color[] pixels = new Color[width * height];
            for (int i = 0; i < width * height; i++)
            {
                pixels[i] = new Color(redChannel[i], greenChannel[i], blueChannel[i], alphaChannel[i]);
            }
            return pixels;
        }
    }
    public class ImageBlock
    {
        private Dictionary<string, ImageData> imageDictionary = new Dictionary<string, ImageData>();
        public void Add(string name, ImageData image)
        {
            imageDictionary.Add(name, image);
        }
        public bool Contains(string name)
        {
            return imageDictionary.ContainsKey(name);
        }
        public ImageData Retrieve(string name)
        {
            // Throws KeyNotFoundException for an unknown name, so call Contains first when the
            // name may be absent.
            return imageDictionary[name];
        }

    }
    public class ImageData
    {
        private int width;
        private int height;
        private Color[] pixels;
        private Point[] hull;
        /// <summary>
        /// Keeps the given arrays by reference, so later changes to them show through Pixels and
        /// Hull.
        /// </summary>
        public ImageData(int width, int height, Color[] pixels, Point[] hull)
        {
            this.width = width;
            this.height = height;
            this.pixels = pixels;
            this.hull = hull;
        }
        public Color[] Pixels
        {
            get { return pixels; }
        }
        public Point[] Hull
        {
            get { return hull; }
        }
        public int Width
        {
            get { return width; }
        }
        public int Height
        {
            get { return height; }
        }
    }



    /// <summary>
    /// Deserializes an ImageBlockContent from compiled XNA content; existingInstance is ignored and
    /// a new block is always built.
    /// </summary>
    public class ImageBlockContentReader : ContentTypeReader<ImageBlockContent>
    {

        protected override ImageBlockContent Read(ContentReader input, ImageBlockContent existingInstance)
        {
            ImageBlockContent imageBlock = new ImageBlockContent();
            Point[] hull;
            byte count = input.ReadByte();
            for (int i = 0; i <= count; i++)
            {
                hull = null;
                string name = input.ReadString();
                // An entry without a hull keeps hull null, and ImageData later exposes that null
                // through Hull.
                bool hasHull = input.ReadBoolean();
                if (hasHull)
                {
                    int hullPointCount = input.ReadInt32();
                    hull = new Point[hullPointCount];
                    // These per-hull flags set the coordinate size: 1 reads that axis as one byte,
                    // any other value as an unsigned 16-bit value, e.g. xIsByte 1 and yIsByte 0
                    // take three bytes per point.
                    byte xIsByte = input.ReadByte();
                    byte yIsByte = input.ReadByte();
                    for (int j = 0; j < hullPointCount; j++)
                    {
                        Point point = new Point();
                        if (xIsByte == 1)
                            point.X = input.ReadByte();
                        else
                            point.X = input.ReadUInt16();
                        if (yIsByte == 1)
                            point.Y = input.ReadByte();
                        else
                            point.Y = input.ReadUInt16();
                        hull[j] = point;
                    }
                }
                ushort width = input.ReadUInt16();
                ushort height = input.ReadUInt16();

                // Four planes of pixelCount bytes follow in red, green, blue, alpha order; a 10x5
                // image reads 50 bytes per plane, 200 in all.
                int pixelCount = width * height;
                byte[] redChannel = readChannel(pixelCount, input);
                byte[] greenChannel = readChannel(pixelCount, input);
                byte[] blueChannel = readChannel(pixelCount, input);
                byte[] alphaChannel = readChannel(pixelCount, input);

                imageBlock.Add(new ImageDataContent(name, width, height, redChannel, greenChannel, blueChannel, alphaChannel, hull));
            }
            return imageBlock;

        }
        /// <summary>
        /// Returns a shorter array if the stream ends early, and ConvertToColor then throws on the
        /// missing indices.
        /// </summary>
        private byte[] readChannel(int pixelCount, ContentReader input)
        {
            return input.ReadBytes(pixelCount);
        }
    }
}
