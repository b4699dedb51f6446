/*
 * Checks two helpers from CLI_Helper. CastWorkaround is tested with a minimal tagger and with a
 * string. KeyboardInfo.GetKeyState is tested against real key events sent by the external xdotool
 * program, which needs a running X display. Those events reach the display asynchronously, so each
 * check polls until the expected state shows up.
 */
using System;
using CLI_Helper;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Tagging;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class CastWorkaroundTests
    {
        /// <summary>
        /// Produces no tags and ignores event subscriptions; it only needs to be an
        /// ITagger&lt;ITag&gt;.
        /// </summary>
        class Tagger : ITagger<ITag>
        {
            public event EventHandler<SnapshotSpanEventArgs> TagsChanged { add { } remove { } }
            public IEnumerable<ITagSpan<ITag>> GetTags(NormalizedSnapshotSpanCollection spans) { yield break; }
        }

        [Fact]
        public void CastsATaggerAndGivesNullForAnythingElse()
        {
            Tagger tagger = new Tagger();
            // The very same reference comes back, not a wrapper.
            Assert.Same(tagger, CastWorkaround<object, ITag>.DoCast(tagger));
            Assert.Null(CastWorkaround<object, ITag>.DoCast("not a tagger"));
        }
    }

    public class KeyboardInfoTests
    {
        /// <summary>
        /// Reads at most 101 times with 20 ms sleeps between, about two seconds in all, and returns
        /// the last reading even if done never held, so the caller's assertion reports the failure.
        /// </summary>
        static KeyStateInfo PollUntil(Keys key, Predicate<KeyStateInfo> done)
        {
            KeyStateInfo state = KeyboardInfo.GetKeyState(key);
            for (int i = 0; i < 100 && !done(state); i++)
            {
                Thread.Sleep(20);
                state = KeyboardInfo.GetKeyState(key);
            }
            return state;
        }

        [Fact]
        public void HeldKeyReadsPressedUntilReleased()
        {
            // The display lets a key go when the client that pressed it leaves, so xdotool stays.
            Process holder = Process.Start("xdotool", "keydown a sleep 30");
            try
            {
                // Waits until the press arrives, then reads once more to check the state holds.
                Assert.True(PollUntil(Keys.A, s => s.IsPressed).IsPressed);
                Assert.True(KeyboardInfo.GetKeyState(Keys.A).IsPressed);
            }
            finally
            {
                // The key-up comes from a separate xdotool run that is awaited before the holder
                // is killed, so the key is never left down.
                Process.Start("xdotool", "keyup a").WaitForExit();
                holder.Kill();
            }
            // After release the key must read as not pressed.
            Assert.False(PollUntil(Keys.A, s => !s.IsPressed).IsPressed);
        }

        [Fact]
        public void CapsLockReadsToggledAfterItIsReleasedUntilPressedAgain()
        {
            // "key" presses and releases Caps Lock, and the sleep keeps the client alive while the
            // test reads.
            Process holder = Process.Start("xdotool", "key Caps_Lock sleep 30");
            try
            {
                // The lock counts as toggled only once the key is also released.
                KeyStateInfo state = PollUntil(Keys.CapsLock, s => s.IsToggled && !s.IsPressed);
                Assert.False(state.IsPressed);
                Assert.True(state.IsToggled);
                Assert.True(KeyboardInfo.GetKeyState(Keys.CapsLock).IsToggled);
                // A second press turns the lock off again, so Caps Lock is back where the test
                // began.
                Process.Start("xdotool", "key Caps_Lock").WaitForExit();
                Assert.False(PollUntil(Keys.CapsLock, s => !s.IsToggled).IsToggled);
            }
            finally
            {
                holder.Kill();
            }
        }
    }
}
