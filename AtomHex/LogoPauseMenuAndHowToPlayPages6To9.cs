/*
 * Draws the later how-to-play pages, the credits page, the startup logo sequence and the
 * pause/options menu, all as per-frame immediate drawing through the shared Graphics state. Each
 * draw routine sets its own blend, alpha, colour, scale and rotation before drawing, because those
 * settings persist between calls. Rotated drawing is followed by SetTransform(0, 1, 1) before text
 * is drawn. Each page takes a frame counter that drives its animations, and DrawPage7 hands that
 * counter to DrawBonuses, which keeps a colour history in colr/colg/colb. DoLogo is a state
 * machine stepped once per frame through logolooper, and GetAnyInput, setupOptions and Options
 * share bombtime as an input cooldown so one press is not read twice.
 */
using System;
using GarveNo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AtomHex
{
    public partial class Atomhex : Game
    {
        /// <summary>
        /// Draws the how-to-play page that sets ksHowToPlay7 text beside animated examples of the
        /// game pieces; count is the frame counter that drives every rotation and colour cycle
        /// below.
        /// </summary>
        public static void DrawPage6(int count)
        {
            // Left text margin, 380 px left of screen centre; e.g. if SCREENW is 1280, x is 260.
            // All rows below are offsets from the vertical centre.
            int x = (SCREENW / 2) - 380;

            // Blend, alpha, scale and colour persist in Graphics between calls, so the page sets
            // each of them itself.
            Graphics.SetBlend(Graphics.BlendModes.Multiply);

            Graphics.SetAlpha(1);
            Graphics.SetScale(1, 1);
            Graphics.SetColor(255, 255, 0);
            // Title row at scale 1; the body rows below use 0.75 and sit 25 px apart.
            FontText(ref ksHowToPlay7[0], x, SCREENH / 2 - 300, 1);

            Graphics.SetColor(255, 255, 255);
            FontTextH(ref ksHowToPlay7[1], x, SCREENH / 2 - 250, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[2], x, SCREENH / 2 - 225, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[3], x, SCREENH / 2 - 200, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[4], x, SCREENH / 2 - 175, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[5], x, SCREENH / 2 - 150, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[6], x, SCREENH / 2 - 125, 0.75f, rcol, gcol, bcol);

            // These rows are indented 120 px to leave room for the quark and gluon images drawn at
            // x + 50 on the left.
            FontTextH(ref ksHowToPlay7[7], x + 120, SCREENH / 2 - 75, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[8], x + 120, SCREENH / 2 - 50, 0.75f, rcol, gcol, bcol);
            FontText(ref ksHowToPlay7[9], x + 120, SCREENH / 2 - 25, 0.75f);
            FontText(ref ksHowToPlay7[10], x + 120, SCREENH / 2, 0.75f);

            FontTextH(ref ksHowToPlay7[11], x, SCREENH / 2 + 50, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[12], x, SCREENH / 2 + 75, 0.75f, rcol, gcol, bcol);

            FontTextH(ref ksHowToPlay7[13], x + 120, SCREENH / 2 + 125, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[14], x + 120, SCREENH / 2 + 150, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksHowToPlay7[15], x + 120, SCREENH / 2 + 175, 0.75f, rcol, gcol, bcol);

            // HexCells
            int rr, gg, bb;

            // Picks one of six colour indices, advancing every 16 frames; e.g. count 100 gives 100
            // / 16 = 6, and 6 % 6 = 0.
            SetRGB(count / 16 % 6, out rr, out gg, out bb);

            // Halving each channel and adding 120 keeps the tint between 120 and 247 for channels
            // from 0 to 255, a light colour for the Multiply blend.
            Graphics.SetColor((byte)(rr / 2 + 120), (byte)(gg / 2 + 120), (byte)(bb / 2 + 120));
            Graphics.SetScale(1, 1);

            Graphics.SetAlpha(.5f);
            // The oval is 128 px wide with its top-left shifted back by 64, so it is centred on
            // the point (x + 485, SCREENH / 2 - 160) that the quarks orbit.
            Graphics.DrawOval(x + 485 - 64, SCREENH / 2 - 160 - 64, 128, 128);

            // Three quarks circle that centre at radius 32 with phases 120 apart; each also spins
            // at four times the count, with a 90 step between them so they do not turn in unison.
            for (int i = 0; i <= 2; i++)
            {
                Graphics.SetRotation(count * 4 + i * 90);
                Graphics.DrawImage(ref quark_img, x + 485 + BraroVia.Cos(count + i * 120) * 32, SCREENH / 2 - 160 + BraroVia.Sin(count + i * 120) * 32);
            }
            // Returns the transform to its plain state so the label text is not rotated.
            Graphics.SetTransform(0, 1, 1);

            // The label passes the shared channels in rotated order (green, blue, red), so its
            // tint differs from the rcol/gcol/bcol order used elsewhere.
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksAtom, x + 465, SCREENH / 2 - 90, 0.4f);

            Graphics.SetColor(60, 60, 60);
            Graphics.SetAlpha(.5f);
            // Darker 64 px backdrop centred on the grey quark at (x + 50, SCREENH / 2 - 30).
            Graphics.DrawOval(x + 50 - 32, SCREENH / 2 - 30 - 32, 64, 64);

            // quarks

            Graphics.SetRotation(count * 2);
            // The grey quark and its petals share the count * 2 rotation set just above, so they
            // turn together.
            Graphics.SetColor(80, 80, 80);
            Graphics.DrawImage(ref grayquark_img, x + 50, SCREENH / 2 - 30);

            Graphics.SetAlpha(1);
            Graphics.SetColor(255, 255, 255);

            // Six petal frames, 0 to 5, stacked at the same point with full alpha and a white
            // tint.
            for (int n = 0; n <= 5; n++)
            {
                Graphics.DrawImage(ref quark_petals_imgs, x + 50, SCREENH / 2 - 30, n);
            }

            Graphics.SetTransform(0, 1, 1);

            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksQuark, x + 25, SCREENH / 2 + 15, 0.4f);

            // The hub hex colour index changes once every 60 frames, cycling through six values.
            SetToCol(count / 60 % 6);

            Graphics.SetScale(1, 1);
            Graphics.SetRotation(count + 30);
            // The hub hex turns one unit per frame, offset by 30.
            Graphics.DrawImage(ref big_hex_img, x + 440, SCREENH / 2 + 60);

            Graphics.SetTransform(0, 1, 1);
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksHexHub, x + 405, SCREENH / 2 + 105, 0.4f);

            Graphics.SetColor(255, 255, 255);
            // The gluon image spins fastest of the pieces on this page, at six times the count.
            Graphics.SetRotation(count * 6);
            Graphics.DrawImage(ref atomic_force_img, x + 50, SCREENH / 2 + 140);

            Graphics.SetTransform(0, 1, 1);
            Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
            FontText(ref ksGluons, x + 15, SCREENH / 2 + 165, 0.4f);
        }
        // The game's HOWTO Look and feel
        public static void DrawPage7(int count)
        {
            // Same left margin as DrawPage6; the left-column text at x + 100 lands 60 px right of
            // the bonus icons that DrawBonuses places at SCREENW / 2 - 340.
            int x = (SCREENW / 2) - 380;

            Graphics.SetBlend(Graphics.BlendModes.Multiply);

            Graphics.SetAlpha(1);
            Graphics.SetScale(1, 1);
            Graphics.SetColor(255, 255, 0);
            FontText(ref ksHowToPlay8[0], x, SCREENH / 2 - 300, 1);

            Graphics.SetColor(255, 255, 255);
            // Rows are listed out of index order; the y values -230, -170, -105 and -40 each sit 5
            // px below an icon row of DrawBonuses (-225, -160, -95, -30), so each line labels the
            // icon beside it.
            FontText(ref ksHowToPlay8[1], x + 100, SCREENH / 2 - 230, 0.75f);
            FontText(ref ksHowToPlay8[2], x + 100, SCREENH / 2 - 105, 0.75f);
            FontText(ref ksHowToPlay8[3], x + 100, SCREENH / 2 - 170, 0.75f);
            FontText(ref ksHowToPlay8[4], x + 100, SCREENH / 2 - 40, 0.75f);

            // Right column at SCREENW / 2 + 100, 60 px right of the icons at SCREENW / 2 + 40.
            FontText(ref ksHowToPlay8[5], SCREENW / 2 + 100, SCREENH / 2 - 230, 0.75f);
            FontText(ref ksHowToPlay8[6], SCREENW / 2 + 100, SCREENH / 2 - 105, 0.75f);
            FontText(ref ksHowToPlay8[7], SCREENW / 2 + 100, SCREENH / 2 - 40, 0.75f);
            FontText(ref ksHowToPlay8[8], SCREENW / 2 + 100, SCREENH / 2 - 170, 0.75f);

            Graphics.SetColor(255, 255, 0);
            // Second heading, placed below both columns.
            FontText(ref ksHowToPlay8[9], x, SCREENH / 2 + 50, 1);

            Graphics.SetColor(255, 255, 255);
            FontText(ref ksHowToPlay8[10], x, SCREENH / 2 + 100, 0.75f);
            FontText(ref ksHowToPlay8[11], x, SCREENH / 2 + 125, 0.75f);
            FontText(ref ksHowToPlay8[12], x, SCREENH / 2 + 150, 0.75f);
            FontText(ref ksHowToPlay8[13], x, SCREENH / 2 + 175, 0.75f);

            // Called after the text; it sets its own alpha, rotation and blend and leaves rotation
            // at 0.
            DrawBonuses(count);

        }

        // The game's Controls Look and feel
        public static void DrawPage8(int count)
        {
            int x = (SCREENW / 2) - 380;

            Graphics.SetBlend(Graphics.BlendModes.Multiply);

            Graphics.SetAlpha(1);
            Graphics.SetColor(255, 255, 255);
            Graphics.SetScale(1, 1);
            Graphics.SetColor(255, 255, 0);
            FontText(ref ksHowToPlay9[0], x, SCREENH / 2 - 300, 1);

            Graphics.SetColor(255, 255, 255);
            // Rows drawn with FontTextH also receive rcol, gcol and bcol; the FontText rows get no
            // colour arguments.
            FontTextH(ref ksHowToPlay9[1], x, SCREENH / 2 - 250, 0.75f, rcol, gcol, bcol);
            FontText(ref ksHowToPlay9[2], x, SCREENH / 2 - 225, 0.75f);

            FontText(ref ksHowToPlay9[3], x, SCREENH / 2 - 175, 0.75f);
            FontText(ref ksHowToPlay9[4], x, SCREENH / 2 - 125, 0.75f);
            FontTextH(ref ksHowToPlay9[5], x, SCREENH / 2 - 75, 0.75f, rcol, gcol, bcol);
            FontText(ref ksHowToPlay9[6], x, SCREENH / 2 - 50, 0.75f);

            FontTextH(ref ksHowToPlay9[7], x, SCREENH / 2, 0.75f, rcol, gcol, bcol);
            FontText(ref ksHowToPlay9[8], x, SCREENH / 2 + 25, 0.75f);
            FontTextH(ref ksHowToPlay9[9], x, SCREENH / 2 + 75, 0.75f, rcol, gcol, bcol);
            FontText(ref ksHowToPlay9[10], x, SCREENH / 2 + 100, 0.75f);

            Graphics.SetColor(255, 255, 0);
            // The closing line comes from ksCredits[12] rather than ksHowToPlay9, and starts 50 px
            // left of the margin.
            FontTextH(ref ksCredits[12], x - 50, SCREENH / 2 + 150, 0.75f, rcol, gcol, bcol);
        }

        /// <summary>
        /// Draws eight bonus icons in two columns of four plus one animated icon, each under a
        /// spinning ring whose tint trails the shared rcol/gcol/bcol colour; cnt is the caller's
        /// frame counter.
        /// </summary>
        public static void DrawBonuses(int cnt)
        {
            // Slot 8 takes the current colour on every call and tints the lone ring at (+150,
            // +80); colr, colg and colb need at least nine entries.
            colr[8] = rcol;
            colg[8] = gcol;
            colb[8] = bcol;
            // Every fourth frame the history shifts one slot toward index 0, so ring k shows the
            // colour from about (8 - k) * 4 frames ago; e.g. ring 0 lags by about 32 frames, which
            // makes the tint ripple across the rings.
            if (cnt % 4 == 0)
            {
                for (var i = 1; i <= 8; i++)
                {
                    colr[i - 1] = colr[i];
                    colg[i - 1] = colg[i];
                    colb[i - 1] = colb[i];
                }
            }

            Graphics.SetAlpha(1);
            Graphics.SetRotation(0);
            Graphics.SetBlend(Graphics.BlendModes.Multiply);
            Graphics.SetColor(255, 255, 255);
            // Icon frames are placed out of order: the left column shows 0, 5, 3, 2 and the right
            // column 4, 7, 1, 6, top to bottom.
            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 - 340, SCREENH / 2 - 225, 0);
            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 - 340, SCREENH / 2 - 160, 5);
            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 + 40, SCREENH / 2 - 225, 4);
            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 + 40, SCREENH / 2 - 160, 7);

            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 - 340, SCREENH / 2 - 95, 3);
            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 - 340, SCREENH / 2 - 30, 2);
            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 + 40, SCREENH / 2 - 95, 1);
            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 + 40, SCREENH / 2 - 30, 6);
            // The ninth icon cycles frames 8 to 15, one step every 16 frames; e.g. cnt 40 gives 40
            // / 16 = 2, so frame 10.
            Graphics.DrawImage(ref powerups_imgs, SCREENW / 2 + 150, SCREENH / 2 + 80, 8 + (cnt / 16 % 8));

            Graphics.SetBlend(Graphics.BlendModes.Multiply);

            // Rings spin six units per frame, and each ring is drawn at exactly the point of the
            // icon it frames.
            Graphics.SetRotation(cnt * 6);

            // Slots 0 to 3 tint the left column top to bottom and 4 to 7 the right column, so the
            // ripple runs down the left column, then down the right.
            Graphics.SetColor((byte)colr[0], (byte)colg[0], (byte)colb[0]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 - 340, SCREENH / 2 - 225, 0);

            Graphics.SetColor((byte)colr[1], (byte)colg[1], (byte)colb[1]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 - 340, SCREENH / 2 - 160, 0);

            Graphics.SetColor((byte)colr[2], (byte)colg[2], (byte)colb[2]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 - 340, SCREENH / 2 - 95, 0);

            Graphics.SetColor((byte)colr[3], (byte)colg[3], (byte)colb[3]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 - 340, SCREENH / 2 - 30, 0);

            Graphics.SetColor((byte)colr[4], (byte)colg[4], (byte)colb[4]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 + 40, SCREENH / 2 - 225, 0);

            Graphics.SetColor((byte)colr[5], (byte)colg[5], (byte)colb[5]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 + 40, SCREENH / 2 - 160, 0);

            Graphics.SetColor((byte)colr[6], (byte)colg[6], (byte)colb[6]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 + 40, SCREENH / 2 - 95, 0);

            Graphics.SetColor((byte)colr[7], (byte)colg[7], (byte)colb[7]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 + 40, SCREENH / 2 - 30, 0);

            Graphics.SetColor((byte)colr[8], (byte)colg[8], (byte)colb[8]);
            Graphics.DrawImage(ref bonus_ring_img, SCREENW / 2 + 150, SCREENH / 2 + 80, 0);
            // Leaves rotation at 0 so the caller's later drawing is not rotated.
            Graphics.SetRotation(0);
        }




        /// <summary>
        /// Credits page: the ksCredits lines at the same left margin as the other pages, with no
        /// animation.
        /// </summary>
        public static void DrawPage9(int count)
        {
            Graphics.SetBlend(Graphics.BlendModes.Multiply);

            Graphics.SetAlpha(1);
            Graphics.SetScale(1, 1);
            Graphics.SetColor(255, 255, 0);
            FontText(ref ksCredits[0], (SCREENW / 2) - 380, SCREENH / 2 - 300, 1);

            Graphics.SetColor(255, 255, 255);
            FontTextH(ref ksCredits[1], (SCREENW / 2) - 380, SCREENH / 2 - 250, 0.75f, bcol, rcol, gcol);
            FontTextH(ref ksCredits[2], (SCREENW / 2) - 380, SCREENH / 2 - 225, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksCredits[3], (SCREENW / 2) - 380, SCREENH / 2 - 200, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksCredits[4], (SCREENW / 2) - 380, SCREENH / 2 - 175, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksCredits[5], (SCREENW / 2) - 380, SCREENH / 2 - 125, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksCredits[6], (SCREENW / 2) - 380, SCREENH / 2 - 75, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksCredits[7], (SCREENW / 2) - 380, SCREENH / 2 - 50, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksCredits[8], (SCREENW / 2) - 380, SCREENH / 2 - 25, 0.75f, bcol, rcol, gcol);
            FontTextH(ref ksCredits[9], (SCREENW / 2) - 380, SCREENH / 2, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksCredits[10], (SCREENW / 2) - 380, SCREENH / 2 + 25, 0.75f, rcol, gcol, bcol);
            FontTextH(ref ksCredits[11], (SCREENW / 2) - 380, SCREENH / 2 + 75, 0.75f, rcol, gcol, bcol);
        }

        /// <summary>
        /// Returns true for a press at most once per 20 calls. bombtime drops by one per call and
        /// never below 0, and a true result sets it back to 20, so a held input repeats every 20
        /// calls; setupOptions and Options use the same counter.
        /// </summary>
        public static bool GetAnyInput()
        {
            int asum = 0;
            bool ret = false;

            bombtime--;
            if (bombtime < 0) bombtime = 0;

            // Sums Joy.Down over i 0 to 3 and q 0 to 4, twenty checks; a single true result is
            // enough.
            for (var i = 0; i < 4; i++)
            {
                for (var q = 0; q <= 4; q++)
                {
                    asum += Joy.Down(q, i) ? 1 : 0;
                }
            }
            if ((asum > 0) && (bombtime == 0))
            {
                ret = true;
                bombtime = 20;
            }
            return ret;
        }

        /// <summary>
        /// Plays the startup logo sequence one frame per call and sets GameState to
        /// splashScreenSetup when the sequence ends or when GetAnyInput reports a press. The first
        /// switch runs the escapist states and the second the hex logo states; the first hands over
        /// by setting LogoState to appear, so the second switch draws in that same frame.
        /// </summary>
        public static void DoLogo()
        {
            bool gotOne = false;
            Graphics.Cls();
            // Scale 1.5 is the default for the hex logo; states that need another scale set it
            // themselves.
            Graphics.SetScale(1.5f, 1.5f);
            Graphics.SetBlend(Graphics.BlendModes.Alpha);
            // Called every frame here, so the cooldown keeps ticking even when no press is read.
            gotOne = GetAnyInput();
            // logolooper advances here every frame; the hex logo cases add one more in their own
            // code, so they step by two per frame.
            logolooper++;

            // New Version Stuff
            switch (LogoState)
            {
                case logoState.escapistHoldStart:
                    // The logo sound starts on the third frame of the hold.
                    if (logolooper == 3)
                    {
                        Audio.Play(logoAudio);
                    }
                    if (logolooper == kiLogoHoldStartFrames)
                    {
                        LogoState = logoState.escapistAppear;
                        logolooper = 0;
                        // Reset so the zoom, which adds 0.001 per frame through the next three
                        // states, starts from full size.
                        mfLogoScale = 1;
                    }

                    break;

                case logoState.escapistAppear:
                    // Alpha ramps from 0 to 1 as logolooper goes from 0 to kiLogoAppearFrames.
                    float fEscapAlpha = BraroVia.MathRemap(logolooper, 0, kiLogoAppearFrames, 0, 1);

                    Graphics.SetColor(Color.White);
                    Graphics.SetAlpha(fEscapAlpha);
                    Graphics.SetScale(mfLogoScale, mfLogoScale);
                    mfLogoScale += 0.001f;

                    Graphics.DrawImage(ref escapistMan_img, SCREENW / 2, SCREENH / 2, 0);

                    if (logolooper == kiLogoAppearFrames)
                    {
                        LogoState = logoState.escapistHold;
                        logolooper = 0;
                    }

                    break;

                case logoState.escapistHold:
                    Graphics.SetColor(Color.White);
                    Graphics.SetAlpha(1);
                    mfLogoScale += 0.001f;
                    Graphics.SetScale(mfLogoScale, mfLogoScale);


                    Graphics.DrawImage(ref escapistLogo_img, SCREENW / 2, SCREENH / 2, 0);

                    if (logolooper == kiLogoHoldFrames)
                    {
                        LogoState = logoState.escapistFade;
                        logolooper = 0;
                    }

                    break;

                case logoState.escapistFade:
                    // Alpha falls from 1 to 0 as logolooper goes from 0 to 40.
                    float fEscapAlpha2 = 1 - BraroVia.MathRemap(logolooper, 0, 40, 0, 1);

                    Graphics.SetColor(Color.White);
                    Graphics.SetAlpha(fEscapAlpha2);
                    mfLogoScale += 0.001f;
                    Graphics.SetScale(mfLogoScale, mfLogoScale);

                    Graphics.DrawImage(ref escapistLogo_img, SCREENW / 2, SCREENH / 2, 0);

                    if (logolooper == kiLogoFadeFrames)
                    {
                        // With logolooper at 0, the appear case below runs in this same frame.
                        LogoState = logoState.appear;
                        logolooper = 0;
                    }

                    break;
            }




            // The hex logo states draw with Multiply blend at full alpha, while the escapist
            // states above used Alpha blend.
            Graphics.SetAlpha(1);
            Graphics.SetBlend(Graphics.BlendModes.Multiply);

            switch (LogoState)
            {
                case logoState.appear:
                    // Since logolooper steps by two, this case sees even values after its first
                    // frame, so the sound fires about ten frames after entry.
                    if (logolooper == 20)
                    {
                        PlaySound2(bm_born_snd, 1, 0, 1);
                    }

                    Graphics.SetRotation(-90);
                    // Brightness is half of logolooper, capped at 24; e.g. logolooper 30 gives 15,
                    // and from 48 on it stays at 24, keeping the logo dim.
                    int ilooper = logolooper / 2;
                    if (ilooper > 24)
                    {
                        ilooper = 24;
                    }
                    Graphics.SetColor((byte)ilooper, (byte)ilooper, (byte)ilooper);
                    Graphics.DrawImage(ref logo_imgs, SCREENW / 2, SCREENH / 2, 0);

                    logolooper++;
                    // Leaves once logolooper reaches 90, about 45 frames, or on a press; rotate
                    // then starts counting from 24.
                    if (logolooper >= 90 || gotOne)
                    {
                        logolooper = 24;
                        LogoState = logoState.rotate;
                    }
                    break;

                case logoState.rotate:
                    if ((logolooper % 36 == 0) && logolooper > 24)
                    {
                        PlaySound2(menu_change_snd, 1, 0, 1);
                    }
                    // ft runs from 0 at logolooper 0 to 1 at 200; because rotate starts at 24, ft
                    // starts near 0.12.
                    float ft = logolooper / 200f;

                    // Rotation moves from -90 toward 0; e.g. logolooper 100 gives ft 0.5, iRot -45
                    // and tint 100. The clamps keep it within -90 to 0.
                    int iRot = -90 + (int)(ft * 90f);
                    if (iRot > 0) iRot = 0;
                    if (iRot < -90) iRot = -90;

                    Graphics.SetRotation(iRot);
                    // The tint rises with ft, up to 200, as the logo turns upright.
                    Graphics.SetColor((byte)(200 * ft), (byte)(200 * ft), (byte)(200 * ft));
                    Graphics.DrawImage(ref logo_imgs, SCREENW / 2, SCREENH / 2, 0);

                    logolooper++;
                    if (logolooper >= 200 || gotOne)
                    {
                        logolooper = 0;
                        LogoState = logoState.toWhite;
                    }
                    break;

                case logoState.toWhite:
                    // This state starts at 0 and then sees only odd values, so 41 is reached.
                    if (logolooper == 41)
                    {
                        PlaySound2(rainbow_snd, 1, 0, 1);
                    }

                    Graphics.SetRotation(0);

                    // The background stays black until logolooper passes 100, then brightens 2.5
                    // per step; e.g. 160 gives 150, and just below 200 it nears 250, inside byte
                    // range.
                    float fWhite = (logolooper - 100) * 2.5f;
                    if (fWhite < 0)
                    {
                        fWhite = 0;
                    }

                    Graphics.SetColor((byte)fWhite, (byte)fWhite, (byte)fWhite);
                    Graphics.DrawRect(0, 0, SCREENW, SCREENH);

                    // big hex
                    Graphics.SetRotation(0);
                    // fBright is 200 plus the background brightness, capped at 255.
                    float fBright = 200 + fWhite;
                    if (fBright > 255)
                    {
                        fBright = 255;
                    }
                    // The big hex scale follows a sine of logolooper / 4 times 8, floored at 1.5
                    // so it never drops below the 1.5 logo drawn over it.
                    float fScale = BraroVia.Sin(logolooper / 4f) * 8;
                    if (fScale < 1.5f)
                    {
                        fScale = 1.5f;
                    }

                    Graphics.SetScale(fScale, fScale);
                    // Frame 1 is tinted 190 below the front logo, so its tint runs from 10 up to
                    // 65.
                    Graphics.SetColor((byte)(fBright - 190), (byte)(fBright - 190), (byte)(fBright - 190));
                    Graphics.DrawImage(ref logo_imgs, SCREENW / 2, SCREENH / 2, 1);

                    // The front logo, frame 0, is drawn back at the default 1.5 scale.
                    Graphics.SetScale(1.5f, 1.5f);
                    Graphics.SetColor((byte)fBright, (byte)fBright, (byte)fBright);
                    Graphics.DrawImage(ref logo_imgs, SCREENW / 2, SCREENH / 2, 0);

                    logolooper++;
                    if (logolooper >= 200 || gotOne)
                    {
                        logolooper = 0;
                        LogoState = logoState.toBlack;
                    }
                    break;

                case logoState.toBlack:
                    // Fades from 240 down by two per step of logolooper, floored at 0; e.g.
                    // logolooper 61 gives 118, and from 120 on the screen is black.
                    float fBlack = 240 - (logolooper * 2);
                    if (fBlack < 0)
                    {
                        fBlack = 0;
                    }
                    Graphics.SetColor((byte)fBlack, (byte)fBlack, (byte)fBlack);
                    Graphics.DrawRect(0, 0, SCREENW, SCREENH);

                    logolooper++;
                    // Uses kiLogoHoldFrames as the length of this state as well.
                    if (logolooper >= kiLogoHoldFrames || gotOne)
                    {
                        GameState = gameState.splashScreenSetup;
                    }
                    break;
            }

            // Clears the rotation and scale set above so the next frame's drawing starts plain.
            Graphics.SetTransform(0, 1, 1);
            // A press in any state, the escapist ones included, skips straight to splash screen
            // setup.
            if (gotOne)
            {
                GameState = gameState.splashScreenSetup;
            }
        }
        /// <summary>
        /// Prepares the menu for Options: clears its counters, starts the 20-frame input delay and
        /// preselects the last row.
        /// </summary>
        private static void setupOptions(bool showgame)
        {
            optionsCnt = 0;
            optionsLooper = 0;
            optionsRet = 0;
            bombtime = 20;
            // With showgame true sel is 4, otherwise 3; in both cases this is the row that shows
            // saGameMenu[5].
            sel = 3 + Convert.ToInt32(showgame);
            oldsel = 3 + Convert.ToInt32(showgame);
        }

        /// <summary>
        /// Draws and runs the pause or options menu for one frame. Returns 1 only on a frame where
        /// the quit confirmation is answered, otherwise 0. While mbInSubMenu is set,
        /// miParentMenuSel chooses which submenu runs instead of the main list, and sel and oldsel
        /// are reused inside it.
        /// </summary>
        public static int Options(bool showgame)
        {
            // Row spacing in pixels.
            int sp = 40;

            Graphics.SetLineWidth(2);
            Graphics.SetBlend(Graphics.BlendModes.Multiply);

            bool doit = false;
            if (mbInSubMenu)
            {
                switch (miParentMenuSel)
                {
                    case 0:
                        // QUIT
                        if (Conf(ref ksSure))
                        {
                            // In this confirmation, sel 0 is the answer that quits; any other
                            // answer returns to the main list with row 0 selected.
                            if (sel == 0)
                            {
                                mbQuitRequest = true;
                            }
                            else
                            {
                                miParentMenuSel = 0;
                                mbInSubMenu = false;
                                sel = 0;
                                oldsel = 0;
                                bombtime = 20; // FLIXEL - come back
                            }
                            return 1;
                        }
                        break;
                    case 3:
                        // This confirmation runs only when showgame is true; sel 0 ends the
                        // running game, and any other answer goes back with sel 4 selected.
                        if ((showgame) && Conf(ref ksSure))
                        {
                            miParentMenuSel = 0;
                            mbInSubMenu = false;

                            if (sel == 0)
                            {
                                mbPaused = false;
                                mbPlayingGame = false;
                                endGame();
                            }
                            else
                            { // return to game
                                bombtime = 20; // FLIXEL - return to game
                                sel = 4;
                                oldsel = 4;
                            }
                        }
                        break;

                    case 2:
                        // AWARDS
                        ShowAwards(showgame);
                        // ShowAwards is called every frame while this submenu is active.
                        doit = false;
                        optionsLooper = 0;
                        break;

                    default:
                        break;
                }
            }
            else
            {
                // Menu input is read only once bombtime counts down to 0, so setupOptions and each
                // return from a submenu block input for 20 frames.
                if (bombtime == 0)
                {
                    doit = DoMenuJoy(5);
                }
                else
                {
                    bombtime--;
                }
                Graphics.SetColor(255, 255, 0);
                // Title three rows above centre; the items follow at sp intervals.
                FontTextU(ref saGameMenu[0], SCREENW / 2 - 280, SCREENH / 2 - (sp * 3));

                MenuItem(SCREENW / 2 - 280, SCREENH / 2 - sp, ref saGameMenu[1], sel == 0);
                MenuItem(SCREENW / 2 - 280, SCREENH / 2, ref saGameMenu[2], sel == 1);
                MenuItem(SCREENW / 2 - 280, SCREENH / 2 + sp, ref saGameMenu[3], sel == 2);

                if (showgame)
                {
                    MenuItem(SCREENW / 2 - 280, SCREENH / 2 + (sp * 2), ref saGameMenu[4], sel == 3);
                    MenuItem(SCREENW / 2 - 280, SCREENH / 2 + (sp * 3), ref saGameMenu[5], sel == 4);
                }
                else
                {
                    // Without showgame, saGameMenu[4] is left out and saGameMenu[5] moves up to
                    // sel 3.
                    MenuItem(SCREENW / 2 - 280, SCREENH / 2 + (sp * 2), ref saGameMenu[5], sel == 3);
                }
            }

            // Once the delay is over, Start or B for currentPlayer() acts as choosing sel 4, in
            // the main list and submenus alike; inside a submenu the choice block below does
            // nothing because mbInSubMenu is set.
            if (bombtime == 0)
            {
                if (Joy.Hit(Buttons.Start, currentPlayer()) || Joy.Hit(Buttons.B, currentPlayer()))
                {
                    doit = true;
                    sel = 4; // when start or button b is pressed, resume the game
                }

            }

            if (doit)
            {
                // Choices act only from the main list.
                if (!mbInSubMenu)
                {
                    switch (sel)
                    {
                        case 0:
                            // quit
                            mbInSubMenu = true;
                            miParentMenuSel = sel;
                            // The confirmation opens on sel 1, the answer that does not quit.
                            sel = 1;
                            oldsel = 1;
                            break;

                        case 1:
                            // The menu stays in the main list after SetupSettings.
                            SetupSettings();
                            break;

                        case 2:
                            mbInSubMenu = true;
                            miParentMenuSel = sel;
                            doit = false;
                            optionsLooper = 0;
                            bombtime = 20; // FLIXEL - come back
                            break;

                        case 3:
                            if (showgame)
                            {
                                mbInSubMenu = true;
                                miParentMenuSel = sel;
                                sel = 1;
                                oldsel = 1;
                            }
                            else
                            {
                                // Without showgame this row only restarts the input delay.
                                doit = true;
                                bombtime = 20; // FLIXEL - come back
                            }
                            break;

                        case 4:
                            // Resumes the music and clears mbPaused to end the pause; Start or B
                            // also lands here.
                            ResumeMusic();
                            mbPaused = false;
                            bombtime = 20; // FLIXEL - came back
                            break; // exit and resume the game

                        default:
                            break;
                    }
                }
            }
            // optionsCnt counts frames spent in the menu; optionsLooper grows by 8 per frame and
            // is reset to 0 when awards open.
            optionsCnt++;
            optionsLooper += 8;
            return 0;
        }
    }
}
