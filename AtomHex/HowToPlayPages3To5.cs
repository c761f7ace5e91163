/*
 * Draws four animated how-to-play pages for the Atomhex game. Each static method takes a frame
 * counter, writes a yellow title and a column of text lines from one string array, then draws
 * animated sample sprites with small captions. No method keeps fields of its own: every rotation,
 * sprite frame, colour toggle and orbit position is computed from count alone, so calling a page
 * with a rising count animates it. Each page sets blend, alpha, scale and colour at its start, so
 * it does not depend on what another page left set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO.IsolatedStorage;
using GarveNo;

namespace AtomHex
{
    public partial class Atomhex : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Draws the page whose text comes from ksHowToPlay3: thirteen lines, some indented by 190,
        /// beside a hex shield with one orbiting atom and a rotating gem.
        /// </summary>
        public static void DrawPage3(int count)
        {
            // Left edge of the text column, 380 left of the screen centre; for example a SCREENW
            // of 1280 gives 260. All x positions on every page are offsets from this value.
            int hpos = SCREENW / 2 - 380;
            Graphics.SetBlend(Graphics.BlendModes.Multiply);
            
            Graphics.SetAlpha(1.0f);
            Graphics.SetScale(1.0f, 1.0f);
            // Only the title (index 0) is drawn at scale 1.0; the body lines use 0.75 and step 25
            // pixels down, with wider 50-pixel gaps between groups.
            Graphics.SetColor(255, 255, 0);
            FontText(ref ksHowToPlay3[0], hpos, SCREENH / 2 - 300, 1.0f);

            Graphics.SetColor(255, 255, 255);

            // FontTextH lines are also passed rcol, gcol and bcol; the plain FontText lines
            // (indices 6 and 8 here) are not.
            FontTextH(ref ksHowToPlay3[1], hpos, SCREENH / 2 - 250, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay3[2], hpos + 190, SCREENH / 2 - 225, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay3[3], hpos + 190, SCREENH / 2 - 200, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay3[4], hpos + 190, SCREENH / 2 - 175, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay3[5], hpos + 190, SCREENH / 2 - 150, 0.75f, rcol, gcol, bcol);

            FontText(ref ksHowToPlay3[6], hpos + 190, SCREENH / 2 - 125, 0.75f);

            FontTextH(ref ksHowToPlay3[7], hpos, SCREENH / 2 - 75, 0.75f, rcol, gcol, bcol);
            FontText(ref ksHowToPlay3[8], hpos, SCREENH / 2 - 50, 0.75f);

            FontTextH(ref ksHowToPlay3[9], hpos, SCREENH / 2, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay3[10], hpos, SCREENH / 2 + 25, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay3[11], hpos, SCREENH / 2 + 75, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay3[12], hpos, SCREENH / 2 + 100, 0.75f, rcol, gcol, bcol);

            // The argument advances by one every 60 counts and cycles 0..5: counts 0..59 give 1,
            // 60..119 give 2, and 300..359 give 0.
            SetToCol(((count + 60) / 60) % 6);
            Graphics.SetScale(0.8f, 0.8f);
            // The shield centre (hpos + 90, SCREENH/2 - 170) is the anchor that the atom, rings
            // and gem below share.
            Graphics.DrawImage(ref hexshield_img,
                                  hpos + 90,
                                  SCREENH / 2 - 170);
            
            // atoms and rings
            Graphics.SetScale(1.0f, 1.0f);
            {
                // The atom is offset from the shield centre by BraroVia.Cos and BraroVia.Sin of
                // the same argument, each times 20; the argument grows by 2 per count.
                Graphics.DrawImage(ref atom_small_img,
                                      hpos + 90 - BraroVia.Cos(((count * 2) + 45)) * 20f,
                                      SCREENH / 2 - 170 - BraroVia.Sin((((count * 2) + 45))) * 20f);
                
                // The rings use the atom's position, with their frame index (count / 4) % 24
                // moving on every 4 counts through frames 0..23.
                Graphics.DrawImage(ref rings_imgs,
                                      hpos + 90 - BraroVia.Cos(((count * 2) + 45)) * 20f,
                                      SCREENH / 2 - 170 - BraroVia.Sin((((count * 2) + 45))) * 20f,
                                      (count / 4) % 24);
            }
            

            Graphics.SetAlpha(0.9f);
            // The gem turns by count, so it turns at half the rate of the atom's argument.
            Graphics.SetRotation(count);
            
            Graphics.SetAlpha(1.0f);
            Graphics.DrawImage(ref gem_img,
                                  hpos + 90,
                                  SCREENH / 2 - 170);
            

            Graphics.SetTransform(0.0f, 1.0f, 1.0f);

            // Captions pass gcol as red, bcol as green and rcol as blue, so the three channels are
            // rotated relative to the body text.
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksEnergizedHex, hpos + 20, SCREENH / 2 - 120, 0.4f);
        }

        /// <summary>
        /// Draws the page from ksHowToPlay4: fifteen text lines, a spinning pod, five dividers
        /// moving along a shared line, and a wasp-like sprite with flapping wings.
        /// </summary>
        public static void DrawPage3b(int count)
        {
            int hpos = SCREENW / 2 - 380;
            Graphics.SetBlend(Graphics.BlendModes.Multiply);
           
            Graphics.SetAlpha(1.0f);
            Graphics.SetScale(1.0f, 1.0f);
            Graphics.SetColor(255, 255, 0);
            FontText(ref ksHowToPlay4[0], hpos, SCREENH / 2 - 300, 1.0f);

            Graphics.SetColor(255, 255, 255);

            FontTextH(ref ksHowToPlay4[1], hpos, SCREENH / 2 - 250, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[2], hpos, SCREENH / 2 - 225, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[3], hpos, SCREENH / 2 - 200, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay4[4], hpos + 120, SCREENH / 2 - 150, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay4[5], hpos + 120, SCREENH / 2 - 125, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[6], hpos + 120, SCREENH / 2 - 100, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[7], hpos + 120, SCREENH / 2 - 75, 0.75f, rcol, gcol, bcol);

            FontText(ref ksHowToPlay4[8], hpos + 120, SCREENH / 2 - 50, 0.75f);

            FontTextH(ref ksHowToPlay4[9], hpos, SCREENH / 2, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[10], hpos, SCREENH / 2 + 25, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[11], hpos, SCREENH / 2 + 50, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[12], hpos, SCREENH / 2 + 75, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[13], hpos, SCREENH / 2 + 100, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay4[14], hpos, SCREENH / 2 + 125, 0.75f, rcol, gcol, bcol);
            

            // draw pod
            Graphics.SetRotation((int)(count / 2.0f));

            // The pod centre is drawn in the caption colour and the pod image in white, both with
            // the same half-speed rotation.
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            Graphics.DrawImage(ref pod_center_imgs, hpos + 430, SCREENH / 2 - 230);

            Graphics.SetColor(255, 255, 255);
            Graphics.SetRotation((int)(count / 2.0f));
            Graphics.DrawImage(ref pod_imgs, hpos + 430, SCREENH / 2 - 230);

            Graphics.SetTransform(0.0f, 1.0f, 1.0f);

            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            // Small (0.4) caption under the pod.
            FontText(ref ksPos, hpos + 415, SCREENH / 2 - 190, 0.4f);

            // draw dividers
            int i;
            // Draws five dividers, i = 0..4, from largest to smallest.
            for (i = 0; i <= 4; i++)
            {

                // The phase (int)(count / 2) % 17 runs 0..16; phases 16, 15, 14, 13 and 12 light
                // dividers 0 to 4 in turn, so the highlight sweeps across them, and phases 0..11
                // leave all five dim.
                if ((int)(count / 2.0f) % 17 == (16 - i))
                {
                    Graphics.SetColor(180, 255, 230);
                    Graphics.SetAlpha(1.0f);
                }
                else
                {
                    Graphics.SetColor(80, 255, 100);
                    Graphics.SetAlpha(0.75f);
                }
                // The scale falls by 0.1 per divider: i = 0 gives 0.25 + 12/20 = 0.85, and i = 4
                // gives 0.25 + 4/20 = 0.45.
                Graphics.SetScale(((0.25f + (12.0f - i * 2.0f) / 20.0f)), ((0.25f + (12.0f - i * 2.0f) / 20.0f)));
                Graphics.SetBlend(Graphics.BlendModes.Multiply);
                // Each divider gets its own spin, offset by i * 8 in the BraroVia.Sin argument and
                // by i * 45 added afterwards.
                Graphics.SetRotation(BraroVia.Sin((count / 3) + i * 8) * 360.0f + i * 45.0f);

                // All five share the same angle term, which does not depend on i, so they sit
                // along one line from (hpos + 50, SCREENH/2 - 90); the distance factor i * (16 -
                // i) gives 0, 15, 28, 39 and 48.
                Graphics.DrawImage(ref divider_img,
                                      hpos + 50 + BraroVia.Cos((BraroVia.Sin((int)(count / 2.0f)) * 360.0f)) * i * (16 - i),
                                      SCREENH / 2 - 90 + BraroVia.Sin(((BraroVia.Sin((int)(count / 2.0f)) * 360.0f))) * i * (16 - i));
            }
            Graphics.SetAlpha(1.0f);

            Graphics.SetTransform(0.0f, 1.0f, 1.0f);

            // Draw cholox
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksCholox, hpos + 20, SCREENH / 2 - 50, 0.4f);

            Graphics.SetRotation(count);
            Graphics.SetColor(255, 255, 255);
            // The stripe image is always drawn at frame 0.
            Graphics.DrawImage(ref yellowjacket_stripes_imgs, hpos + 480, SCREENH / 2 + 70, 0);
            Graphics.DrawImage(ref yellowjacket_img, hpos + 480, SCREENH / 2 + 70);

            int draw;
            // count % 6 values 0..5 map to 3, 2, 1, 0, 1, 2, so the wing frame ping-pongs between
            // 3 and 0 every six counts.
            draw = System.Math.Abs((count % 6) - 3);
            Graphics.SetAlpha(0.75f);
            Graphics.DrawImage(ref wings_imgs, hpos + 480, SCREENH / 2 + 70, draw);
            Graphics.SetAlpha(1.0f);

            Graphics.SetTransform(0.0f, 1.0f, 1.0f);
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksVespa, hpos + 455, SCREENH / 2 + 110, 0.4f);
        }

        /// <summary>
        /// Draws the page from ksHowToPlay5: fifteen text lines with five sample sprites, namely a
        /// pulsing exploder, three spinning trispins, a four-part orbiter that fires beams, and a
        /// flashing crystal.
        /// </summary>
        public static void DrawPage4(int count)
        {
            int hpos = SCREENW / 2 - 380;
            Graphics.SetBlend(Graphics.BlendModes.Multiply);
    
            Graphics.SetAlpha(1.0f);
            Graphics.SetScale(1.0f, 1.0f);
            Graphics.SetColor(255, 255, 0);
            FontText(ref ksHowToPlay5[0], hpos, SCREENH / 2 - 300, 1.0f);

            Graphics.SetColor(255, 255, 255);
            FontTextH(ref ksHowToPlay5[1], hpos, SCREENH / 2 - 250, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[2], hpos + 120, SCREENH / 2 - 225, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[3], hpos + 120, SCREENH / 2 - 200, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[4], hpos + 120, SCREENH / 2 - 175, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay5[5], hpos, SCREENH / 2 - 150, 0.75f, rcol, gcol, bcol);
            FontText(ref ksHowToPlay5[6], hpos, SCREENH / 2 - 125, 0.75f);
          
            FontTextH(ref ksHowToPlay5[7], hpos, SCREENH / 2 - 75, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[8], hpos + 160, SCREENH / 2 - 50, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[9], hpos + 160, SCREENH / 2 - 25, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[10], hpos + 160, SCREENH / 2, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[11], hpos + 160, SCREENH / 2 + 25, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[12], hpos + 160, SCREENH / 2 + 50, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[13], hpos, SCREENH / 2 + 75, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay5[14], hpos, SCREENH / 2 + 100, 0.75f, rcol, gcol, bcol);

            // The outer exploder spins at twice count; the inner part, drawn next at the same
            // spot, keeps that rotation.
            Graphics.SetRotation((count * 2));
            Graphics.SetColor(245, 120, 0);
            Graphics.DrawImage(ref exploderout_img, hpos + 50, SCREENH / 2 - 200);
            // counts 31..59 of each 60 give the inner part the orange shade, and 0..30 give the
            // pale one.
            if (count % 60 > 30)
            {
                Graphics.SetColor(235, 120, 0);
            }
            else
            {
                Graphics.SetColor(230, 200, 200);
            }
            Graphics.DrawImage(ref exploderinner_img, hpos + 50, SCREENH / 2 - 200);

            Graphics.SetTransform(0.0f, 1.0f, 1.0f);
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksGrex, hpos + 30, SCREENH / 2 - 170, 0.4f);

            Graphics.SetColor(255, 255, 255);
            Graphics.SetRotation(0.0f);

            Graphics.SetTransform(0.0f, 1.2f, 1.2f);

            int i;
            // Three trispin copies, i = 0..2, placed at BraroVia.Sin/Cos arguments 0, 120 and 240.
            for (i = 0; i <= 2; i++)
            {
                // The distance from (hpos + 540, SCREENH/2 - 150) is 10 + (int)(count / 4) % 30,
                // so it grows from 10 to 39 and then drops back to 10; each copy's frame is offset
                // by 15 within a 90-frame cycle.
                Graphics.DrawImage(ref trispin_imgs,
                                      hpos + 540 - BraroVia.Sin(i * 120) * (10 + (int)(count / 4f) % 30),
                                      SCREENH / 2 - 150 - BraroVia.Cos(i * 120) * (10 + (int)(count / 4f) % 30),
                                      ((int)(count / 4f) + i * 15) % 90);

                // For 14 of every 30 steps of (count + i) / 3, when the result mod 30 is 16..29,
                // the same sprite is drawn a second time at the same place and frame, and each
                // copy is offset by i in count.
                if ((count + i) / 3 % 30 > 15)
                {
                    Graphics.DrawImage(ref trispin_imgs,
                                          hpos + 540 - BraroVia.Sin(i * 120) * (10 + (int)(count / 4f) % 30),
                                          SCREENH / 2 - 150 - BraroVia.Cos(i * 120) * (10 + (int)(count / 4f) % 30),
                                          ((int)(count / 4f) + i * 15) % 90);
                }
            }
            Graphics.SetTransform(0.0f, 1.0f, 1.0f);

            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksDrex, hpos + 520, SCREENH / 2 - 120, 0.4f);

            // draw orbiter inner
            Graphics.SetColor(255, 255, 255);

            // t = (count / 5) % 63 runs 0..62, and |t - 31| forms a triangle wave from 31 down to
            // 0 and back; subtracting 10 gives -10..21. For example, t = 31 gives -10, t = 21
            // gives 0, and t = 0 gives 21.
            int draw = System.Math.Abs((count / 5) % 63 - 31) - 10;
            // The length is taken before clamping; while draw is negative (t from 22 to 40) it
            // runs up to 10 and back down to 1.
            int beamLength = System.Math.Abs(draw);
            // Clamps the orbiter frame to 0..15, so frame 15 holds while t is near 0 or 62, and
            // frame 0 holds for t from 21 to 41.
            if (draw < 0) draw = 0;
            if (draw > 15) draw = 15;

            // Four copies at 0, 90, 180 and 270 degrees of rotation form the complete orbiter
            // around (hpos + 75, SCREENH/2).
            for (i = 0; i <= 3; i++)
            {
                Graphics.SetRotation((i * 90));
                Graphics.DrawImage(ref orbiter_imgs, hpos + 75, SCREENH / 2, draw);
            }

            Graphics.SetColor(255, 200, 0);

            // Beams are drawn only while the frame is clamped to 0; they are four axis lines of
            // beamLength * 12, up to 120 pixels when t = 31.
            if (draw == 0)
            {
                Graphics.DrawLine(hpos + 75, SCREENH / 2, hpos + 75, SCREENH / 2 + beamLength * 12);
                Graphics.DrawLine(hpos + 75, SCREENH / 2, hpos + 75, SCREENH / 2 - beamLength * 12);
                Graphics.DrawLine(hpos + 75, SCREENH / 2, hpos + 75 + beamLength * 12, SCREENH / 2);
                Graphics.DrawLine(hpos + 75, SCREENH / 2, hpos + 75 - beamLength * 12, SCREENH / 2);
            }

            Graphics.SetTransform(0.0f, 1.0f, 1.0f);
            
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);

            // The caption follows the same test: ksXap while beams show, and ksCrux otherwise.
            if (draw == 0)
            {
                FontText(ref ksXap, hpos + 60, SCREENH / 2 + 45, 0.4f);
            }
            else
            {
                FontText(ref ksCrux, hpos + 55, SCREENH / 2 + 45, 0.4f);
            }

            // The crystal colour swaps every 4 counts.
            if (count % 8 < 4)
            {
                Graphics.SetColor(55, 55, 255);
            }
            else
            {
                Graphics.SetColor(55, 255, 255);
            }
            

            // The crystal spins at four times count.
            Graphics.SetRotation((count * 4));
            Graphics.DrawImage(ref freeze_crystal_img, hpos + 510, SCREENH / 2 + 25);

            Graphics.SetTransform(0.0f, 1.0f, 1.0f);
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksPax, hpos + 495, SCREENH / 2 + 55, 0.4f);
        }

        /// <summary>
        /// Draws the page from ksHowToPlay6: ten text lines, a spinaker demo that switches between
        /// two modes, and a large hex shield with six orbiting atoms around a gem.
        /// </summary>
        public static void DrawPage5(int count)
        {
            int hpos = SCREENW / 2 - 380;
            Graphics.SetBlend(Graphics.BlendModes.Multiply);
            
            Graphics.SetAlpha(1.0f);
            Graphics.SetScale(1.0f, 1.0f);
            Graphics.SetColor(255, 255, 0);
            FontText(ref ksHowToPlay6[0], hpos, SCREENH / 2 - 300, 1.0f);

            Graphics.SetColor(255, 255, 255);
            FontTextH(ref ksHowToPlay6[1], hpos, SCREENH / 2 - 250, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay6[2], hpos, SCREENH / 2 - 225, 0.75f, rcol, gcol, bcol);

            FontText(ref ksHowToPlay6[3], hpos, SCREENH / 2 - 200, 0.75f);
            FontText(ref ksHowToPlay6[4], hpos, SCREENH / 2 - 175, 0.75f);
        
            FontTextH(ref ksHowToPlay6[5], hpos, SCREENH / 2 - 150, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay6[6], hpos, SCREENH / 2 - 125, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay6[7], hpos, SCREENH / 2 - 75, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay6[8], hpos, SCREENH / 2 - 50, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay6[9], hpos, SCREENH / 2 - 25, 0.75f, rcol, gcol, bcol);

            // The mode changes every 180 counts: counts 0..179 use case 0 and counts 180..359 use
            // case 1.
            switch ((count / 180) % 2)
            {
                // alternate between the two modes
                case 1:
                    Graphics.SetScale(0.6f, 0.6f);
                    // Five small (0.6) copies at BraroVia.Sin/Cos arguments i * 72; the shared
                    // distance is BraroVia.Sin(count) * 30, so all five move in and out together.
                    for (int i = 0; i <= 4; i++)
                    {
                        // Each copy's rotation is offset by 60 times i.
                        Graphics.SetRotation(((count * 3) + i * 60));
                        // The colour phase is offset by 20 counts per copy, so the copies do not
                        // all swap colours at the same moment.
                        if (((count + i * 20) % 60) > 30)
                        {
                            Graphics.SetColor(250, 32, 250);
                            // The two branches swap the outer and centre colours between magenta
                            // and yellow.
                            Graphics.DrawImage(ref spinakerout_img,
                                                  hpos + 440 + BraroVia.Sin(i * 72) * BraroVia.Sin(count) * 30,
                                                  SCREENH / 2 - 150 + BraroVia.Cos(i * 72) * BraroVia.Sin(count) * 30);

                            Graphics.SetColor(250, 250, 32);
                            Graphics.DrawImage(ref spinakercenter_img,
                                                  hpos + 440 + BraroVia.Sin(i * 72) * BraroVia.Sin(count) * 30,
                                                  SCREENH / 2 - 150 + BraroVia.Cos(i * 72) * BraroVia.Sin(count) * 30);
                        }
                        else
                        {
                            Graphics.SetColor(250, 250, 32);
                            Graphics.DrawImage(ref spinakerout_img,
                                                  hpos + 440 + BraroVia.Sin(i * 72) * BraroVia.Sin(count) * 30,
                                                  SCREENH / 2 - 150 + BraroVia.Cos(i * 72) * BraroVia.Sin(count) * 30);

                            Graphics.SetColor(250, 32, 250);
                            Graphics.DrawImage(ref spinakercenter_img,
                                                  hpos + 440 + BraroVia.Sin(i * 72) * BraroVia.Sin(count) * 30,
                                                  SCREENH / 2 - 150 + BraroVia.Cos(i * 72) * BraroVia.Sin(count) * 30);
                        }
                    }

                    Graphics.SetTransform(0.0f, 1.0f, 1.0f);
                    Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
                    FontText(ref ksPuncti, hpos + 415, SCREENH / 2 - 110, 0.4f);

                    break;
                case 0:
                    // Single full-size spinaker at the same centre as the five copies; the caption
                    // below differs (ksPunctus) and starts 10 pixels further left.
                    Graphics.SetScale(1.0f, 1.0f);
                    Graphics.SetRotation((count * 3));
                    // Same colour swap as case 1, but driven by count alone with no offset.
                    if (count % 60 > 30)
                    {
                        Graphics.SetColor(250, 32, 250);
                        Graphics.DrawImage(ref spinakerout_img, hpos + 440, SCREENH / 2 - 150);
                       

                        Graphics.SetColor(250, 250, 32);
                        Graphics.DrawImage(ref spinakercenter_img, hpos + 440, SCREENH / 2 - 150);
                       
                    }
                    else
                    {
                        Graphics.SetColor(250, 250, 32);
                        Graphics.DrawImage(ref spinakerout_img, hpos + 440, SCREENH / 2 - 150);
                       

                        Graphics.SetColor(250, 32, 250);
                        Graphics.DrawImage(ref spinakercenter_img, hpos + 440, SCREENH / 2 - 150);
                        
                    }

                    Graphics.SetTransform(0.0f, 1.0f, 1.0f);
                    Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
                    FontText(ref ksPunctus, hpos + 405, SCREENH / 2 - 110, 0.4f);
                    break;
            }
            // Same 60-count colour cycle as the shield on the ksHowToPlay3 page, drawn here larger
            // at 1.2.
            SetToCol(((count + 60) / 60) % 6);
            Graphics.SetScale(1.2f, 1.2f);
            Graphics.DrawImage(ref hexshield_img,
                                  hpos + 280,
                                  SCREENH / 2 + 80);

            
            // atoms and rings
            Graphics.SetScale(1.0f, 1.0f);
            // Six atoms, i = 0..5, spaced 60 apart in the argument at distance 44. The argument
            // grows by 8 per count, four times faster than on the ksHowToPlay3 page, and all the
            // rings share one frame, (count / 4) % 24.
            for (int i = 0; i <= 5; i++)
            {
                Graphics.DrawImage(ref atom_small_img,
                                      hpos + 280 - BraroVia.Cos(((count * 8) + 45 + 60 * i)) * 44,
                                      SCREENH / 2 + 80 - BraroVia.Sin((((count * 8) + 45 + 60 * i))) * 44);
                
                Graphics.DrawImage(ref rings_imgs,
                                      hpos + 280 - BraroVia.Cos(((count * 8) + 45 + 60 * i)) * 44,
                                      SCREENH / 2 + 80 - BraroVia.Sin((((count * 8) + 45 + 60 * i))) * 44,
                                      (count / 4) % 24);
            }
            

            Graphics.SetAlpha(0.9f);
            Graphics.SetRotation((count * 4));
            
            Graphics.SetAlpha(1.0f);
            Graphics.DrawImage(ref gem_img,
                                  hpos + 280,
                                  SCREENH / 2 + 80);
            

            Graphics.SetTransform(0.0f, 1.0f, 1.0f);

            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            // The caption is placed below the shield and gem.
            FontText(ref ksAtomHex, hpos + 245, SCREENH / 2 + 155, 0.4f);
        }
    }
}
