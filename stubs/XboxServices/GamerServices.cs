// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, profiles and Marketplace),
// which MonoGame does not have. Only the members that GarveNo and AtomHex call are here.
// - Trial: Guide.IsTrialMode answers true (unpaid). Nothing switches it off: not SimulateTrialMode,
//   not a purchase, not a setting. Only a test's own call may set it.
// - Sign-in: a local profile on the pad that asked, named after the OS user; a local profile has no
//   LIVE privileges, so ShowMarketplace refuses. Its gamer picture is a blank placeholder.
// - As on the console, the guide's work completes on a later update of the GamerServicesComponent.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        internal static readonly Queue<Action> pending = new Queue<Action>();

        public static bool IsTrialMode { get; set; } = true;

        // Kept for the game's own setting; it does not change IsTrialMode.
        public static bool SimulateTrialMode { get; set; }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            PlayerIndex index = PlayerIndex.One;
            for (PlayerIndex i = PlayerIndex.Four; i >= PlayerIndex.One; i--)
            {
                GamePadState state = GamePad.GetState(i);
                if (state.IsButtonDown(Buttons.A) || state.IsButtonDown(Buttons.Start))
                    index = i;
            }
            pending.Enqueue(() =>
            {
                if (Gamer.SignedInGamers[index] != null)
                    return;
                SignedInGamer gamer = new SignedInGamer(Environment.UserName, index);
                Gamer.SignedInGamers.Add(gamer);
                SignedInGamer.OnSignedIn(gamer);
            });
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Complete(callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new GamerPrivilegeException("A local profile cannot buy from Xbox LIVE Marketplace.");
        }

        internal static IAsyncResult Complete(AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(state);
            pending.Enqueue(() => callback?.Invoke(result));
            return result;
        }

        private class CompletedResult : IAsyncResult
        {
            public CompletedResult(object state) { AsyncState = state; }
            public object AsyncState { get; }
            public System.Threading.WaitHandle AsyncWaitHandle { get { return null; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        internal static Game game;

        public GamerServicesComponent(Game game) : base(game)
        {
            GamerServicesComponent.game = game;
        }

        public override void Update(GameTime gameTime)
        {
            for (int n = Guide.pending.Count; n > 0; n--)
                Guide.pending.Dequeue()();
            base.Update(gameTime);
        }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }
    }

    public class SignedInGamerCollection : List<SignedInGamer>
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return Find(g => g.PlayerIndex == index); }
        }
    }

    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;

        internal SignedInGamer(string gamertag, PlayerIndex index)
        {
            Gamertag = gamertag;
            PlayerIndex = index;
        }

        public PlayerIndex PlayerIndex { get; }

        internal static void OnSignedIn(SignedInGamer gamer)
        {
            SignedIn?.Invoke(null, new SignedInEventArgs(gamer));
        }

        public IAsyncResult BeginGetProfile(AsyncCallback callback, object state)
        {
            return Guide.Complete(callback, state);
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return GetProfile();
        }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    public class GamerProfile
    {
        // A blank 64x64 placeholder in place of the LIVE gamer picture.
        public Texture2D GamerPicture
        {
            get
            {
                Texture2D picture = new Texture2D(GamerServicesComponent.game.GraphicsDevice, 64, 64);
                Color[] pixels = new Color[64 * 64];
                Array.Fill(pixels, Color.White);
                picture.SetData(pixels);
                return picture;
            }
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }

    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException(string message) : base(message) { }
    }
}
