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
        class Tagger : ITagger<ITag>
        {
            public event EventHandler<SnapshotSpanEventArgs> TagsChanged { add { } remove { } }
            public IEnumerable<ITagSpan<ITag>> GetTags(NormalizedSnapshotSpanCollection spans) { yield break; }
        }

        [Fact]
        public void CastsATaggerAndGivesNullForAnythingElse()
        {
            Tagger tagger = new Tagger();
            Assert.Same(tagger, CastWorkaround<object, ITag>.DoCast(tagger));
            Assert.Null(CastWorkaround<object, ITag>.DoCast("not a tagger"));
        }
    }

    public class KeyboardInfoTests
    {
        static KeyStateInfo PollUntilPressedIs(bool pressed)
        {
            KeyStateInfo state = KeyboardInfo.GetKeyState(Keys.A);
            for (int i = 0; i < 100 && state.IsPressed != pressed; i++)
            {
                Thread.Sleep(20);
                state = KeyboardInfo.GetKeyState(Keys.A);
            }
            return state;
        }

        [Fact]
        public void HeldKeyReadsPressedAndToggledOnFirstCallOnly()
        {
            // The display lets a key go when the client that pressed it leaves, so xdotool stays.
            Process holder = Process.Start("xdotool", "keydown a sleep 30");
            try
            {
                KeyStateInfo first = PollUntilPressedIs(true);
                Assert.True(first.IsPressed);
                Assert.True(first.IsToggled);
                KeyStateInfo second = KeyboardInfo.GetKeyState(Keys.A);
                Assert.True(second.IsPressed);
                Assert.False(second.IsToggled);
            }
            finally
            {
                Process.Start("xdotool", "keyup a").WaitForExit();
                holder.Kill();
            }
            Assert.False(PollUntilPressedIs(false).IsPressed);
        }
    }
}
