using System;
using CLI_Helper;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Tagging;
using System.Collections.Generic;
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
}
