// Stand-in for the console media library's playlists, which MonoGame's MediaLibrary does not have.
// This machine has no console media library, so a library has no playlists and a playlist no songs.
using System.Reflection;

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlaylists
    {
        extension(MediaLibrary library)
        {
            public PlaylistCollection Playlists
            {
                get { return new PlaylistCollection(); }
            }
        }

        extension(Playlist playlist)
        {
            public SongCollection Songs
            {
                get { return SongCollection.Empty; }
            }
        }

        extension(MediaQueue queue)
        {
            // MonoGame keeps the queue's count internal.
            public int Count
            {
                get { return (int)typeof(MediaQueue).GetProperty("Count", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(queue); }
            }
        }
    }
}
