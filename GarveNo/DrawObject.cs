/*
 * Holds one queued drawing primitive at a time as a tagged slot. Each Add overload stores its
 * argument, sets the matching DrawObjectTypes tag and clears the other four slots, so a reader
 * checks DrawObjectType before using the one property that is set. A static counter shared by
 * every DrawObject goes up by one per Add and is zeroed by ResetIndex or Reset. text2D bundles the
 * font, string, position, color, blend mode and viewport for one text draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Color=Microsoft.Xna.Framework.Color;
using Buffer = System.Buffer;

namespace GarveNo {
    internal struct DrawObject {
        private Graphics.DrawObjectTypes drawObjectType;
        private imageObject image;
        private PointObject point;
        private LineObject line;
        private PolyObject poly;
        private text2D? text;

        /// <summary>
        /// Shared by all instances rather than kept per object, so CurrentIndex counts Add calls on
        /// any DrawObject since the last reset; three Adds on three different structs give 3.
        /// </summary>
        private static int miObjectCount;
        public static int CurrentIndex {
            get { return miObjectCount; }
        }

        public static void ResetIndex() {
            miObjectCount = 0;
        }

        /// <summary>
        /// Because DrawObject is a struct, Add changes only the instance it is called on; calling
        /// it on a copy, such as a value read out of a collection, leaves the stored value
        /// untouched while the shared counter still goes up.
        /// </summary>
        public void Add(ref imageObject image) {
            drawObjectType = Graphics.DrawObjectTypes.Image;
            this.image = image;
            point = null;
            line = null;
            poly = null;
            text = null;
            miObjectCount +=1;
        }

        public void Add(ref PointObject point) {
            drawObjectType = Graphics.DrawObjectTypes.Point;
            image = null;
            this.point = point;
            line = null;
            poly = null;
            text = null;
            miObjectCount += 1;
        }

        public void Add(ref LineObject line) {
            drawObjectType = Graphics.DrawObjectTypes.Line;
            image = null;
            point = null;
            this.line = line;
            poly = null;
            text = null;
            miObjectCount += 1;
                }

        public void Add(ref PolyObject poly) {
            drawObjectType = Graphics.DrawObjectTypes.Poly;
            image = null;
            point = null;
            line = null;
            this.poly = poly;
            text = null;
            miObjectCount += 1;
        }

        public void Add(ref text2D text) {
            drawObjectType = Graphics.DrawObjectTypes.Text;
            image = null;
            point = null;
            line = null;
            poly = null;
            this.text = text;
            miObjectCount += 1;
        }

        /// <summary>
        /// Does the same as ResetIndex.
        /// </summary>
        public static void Reset() {
            miObjectCount = 0;
        }
        public Graphics.DrawObjectTypes DrawObjectType {
            get {
                return drawObjectType;
            }
        }

        public imageObject Image {
            get { return image; }
        }

        public PointObject Point {
            get { return point; }
        }

        public LineObject Line {
            get { return line; }
        }

        public PolyObject Poly {
            get { return poly; }
        }


        /// <summary>
        /// Null unless the most recent Add on this instance stored text, and null before any Add.
        /// </summary>
        public text2D? Text {
            get { return text;}
        }
    }

    internal struct text2D {
        public SpriteFont font;
        public string txt;
        public Vector2 pos;
        public Color color;
        public Graphics.BlendModes blendMode;
        public Viewport viewport;

        public text2D(SpriteFont font, string txt, Vector2 pos, Color color, Graphics.BlendModes blendMode, Viewport viewPort) {
            this.font = font;
            this.txt = txt;
            this.pos = pos;
            this.color = color;
            this.blendMode = blendMode;
            viewport = viewPort;
        }
    }
}
