/*
 * Covers the small helpers: name-based late binding through LateBindingCache, flow helpers for
 * timing, retrying and swallowing exceptions, a resettable lazy value, a singleton base, the
 * assertion extensions, reflection, Unix time and XPath helpers, and byte sequence extensions.
 * Counter and Registry are fixtures that give these helpers members of known shapes. The
 * LateBindingCache and Registry instances are shared singletons, and every other input is built
 * inside each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using At.Soldera.Sms2.Shared.Utils.Extensions.Assertion;
using At.Soldera.Sms2.Shared.Utils.Flow;
using At.Soldera.Sms2.Shared.Utils.LateBinding;
using At.Soldera.Sms2.Shared.Utils.Lazy;
using At.Soldera.Sms2.Shared.Utils.Disposables;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Offers the member shapes that late binding must resolve: instance and static methods with
    /// and without arguments, a generic method, and an out parameter.
    /// </summary>
    public class Counter
    {
        public int Count { get; set; }
        public string Label { get; set; }
        public int Next() => ++Count;
        public int Add(int step) => Count += step;
        public static string Twice(string text) => text + text;
        public static int Zero() => 0;
        public T Get<T>(string name) => default(T);
        /// <summary>
        /// Sets at to the text length and returns whether that length is positive.
        /// </summary>
        public bool TryFind(string text, out int at) => (at = text.Length) > 0;
    }

    public class Registry : Singleton<Registry> { }

    public class HelpersTests
    {
        [Fact]
        public void LateBindingReadsWritesAndCallsByName()
        {
            var counter = new Counter();
            var cache = LateBindingCache.Instance;
            cache.SetProperty(counter, "Label", "gate");
            Assert.Equal("gate", cache.GetProperty<string>(counter, "Label"));
            // Next raises Count to 1, then Add(3) makes it 4. The getter delegate below reads that
            // 4, so the order of these calls matters.
            Assert.Equal(1, cache.Invoke<int>(counter, "Next"));
            Assert.Equal(4, cache.Invoke<int>(counter, "Add", 3));
            Assert.Equal("abab", cache.InvokeStatic<string>(typeof(Counter), "Twice", "ab"));
            Assert.Equal(0, cache.InvokeStatic<int>(typeof(Counter), "Zero"));
            Assert.Equal(4, LateBindingCache.GetGetterDelegate<Counter>("Count")(counter));
            // A null target throws ArgumentNullException instead of being looked up.
            Assert.Throws<ArgumentNullException>(() => cache.Invoke(null, "Next"));
            // The out parameter is passed a placeholder value. "ab" has length 2, so TryFind
            // returns true.
            Assert.True(cache.Invoke<bool>(counter, "TryFind", "ab", 0));
            // Properties of framework types, including a non-generic collection, resolve by name
            // too.
            Assert.Equal(2, cache.GetProperty<int>(new System.Text.StringBuilder("ab"), "Length"));
            Assert.Equal(1, cache.GetProperty<int>(new List<string> { "a" }, "Count"));
            Assert.Equal(1, cache.GetProperty<int>(new System.Collections.Specialized.NameValueCollection { { "a", "b" } }, "Count"));
        }

        [Fact]
        public void FlowHelpersMeasureRetryAndIgnore()
        {
            var measured = FlowHelpers.Measured(() => 42);
            Assert.Equal(42, measured.Value);
            // Measured returns the value together with a success flag and a non-negative duration.
            Assert.True(measured.Success && measured.Duration >= 0);
            Assert.True(new ExecResult(new InvalidOperationException()).HasErrors);
            // An array holding only a null exception does not count as an error.
            Assert.False(new ExecResult(new Exception[] { null }).HasErrors);

            var tries = 0;
            // The action throws on its first two calls, so the third attempt succeeds and Retry
            // returns true. The action that always throws makes Retry return false once its
            // attempts run out.
            Assert.True(FlowHelpers.Retry("flaky", () => { if (++tries < 3) throw new Exception(); }, 1));
            Assert.False(FlowHelpers.Retry("broken", () => throw new Exception(), 1, 2));
            Assert.Equal(7, FlowHelpers.Retry("value", () => 7));
            // A swallowed exception yields default(int), 0. The overload with a handler passes the
            // exception to it.
            Assert.Equal(0, FlowHelpers.IgnoreException<int>(() => throw new Exception()));
            Exception seen = null;
            FlowHelpers.IgnoreException(() => throw new TimeoutException(), e => seen = e);
            Assert.IsType<TimeoutException>(seen);

            var builds = new List<bool>();
            // The factory receives false on the first build and true after Reset, and returns the
            // build count, so the values read are 1 and then 2.
            var lazy = new LazyResetWrapper<int>(reset => { builds.Add(reset); return builds.Count; });
            Assert.Equal(1, lazy.Value);
            lazy.Reset();
            Assert.Equal(2, lazy.Value);
            Assert.Equal(new[] { false, true }, builds);
            Assert.Same(Registry.Instance, Registry.Instance);
            // DisposeWithResult runs the delegate and returns what it returns.
            Assert.Equal(5, new DisposeDelegate<int>(() => 5).DisposeWithResult());
        }

        [Fact]
        public void AssertionsThrowWithTheirNames()
        {
            // A passing assertion returns its value so calls can be chained. A failing one throws
            // AssertException, and the name passed in appears in the message.
            Assert.Equal(3, 3.AssertEquals(3));
            Assert.Contains("port", Assert.Throws<AssertException>(() => 3.AssertEquals(4, "port")).Message);
            Assert.Throws<AssertException>(() => "".AssertNotEmpty());
            Assert.Throws<AssertException>(() => ((string)null).AssertNotNull());
            Assert.Throws<AssertException>(() => (-1).AssertNotNegative());
            Assert.Throws<AssertException>(() => 11.AssertInRange(1, 10));
            Assert.Throws<AssertException>(() => ((object)"x").AssertInstanceOf<int>());
            Assert.Equal("abc", "abc".AssertMinLength(2));
        }

        [Fact]
        public void TypeTimeAndXmlHelpers()
        {
            var counter = new Counter();
            // The lambda names the property, and GetProperty returns its PropertyInfo.
            Assert.Equal("Count", typeof(Counter).GetProperty(() => counter.Count).Name);
            Assert.Equal("Label", typeof(Counter).GetProperty(() => counter.Label).Name);
            // Nullable<int> is unwrapped to int.
            Assert.Equal(typeof(int), typeof(int?).TryGetUnderlyingType());

            var time = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            // The same instant gives the same seconds whether it is held as UTC or local time, and
            // converting those seconds back matches it in UTC.
            Assert.Equal(1577934245, time.ToUnixTime());
            Assert.Equal(1577934245, time.ToLocalTime().ToUnixTime());
            Assert.Equal(time, ((double)1577934245).FromUnixTime().ToUniversalTime());

            var root = XElement.Parse("<a><b/><b><c/></b></a>");
            var c = root.Descendants("c").Single();
            // The path starts at the root element. Indexes are 1-based and count same-named
            // siblings, so c sits under the second b. The path has no leading slash.
            Assert.Equal("a/b[2]/c[1]", c.GetAbsoluteXPath(true));
            // XElement.Parse returns an element with no document, and XDocument adopts a
            // parentless element rather than cloning it, so the XPath lookup finds the very same
            // c.
            Assert.Same(c, System.Xml.XPath.Extensions.XPathSelectElement(root.Document ?? new XDocument(root), "/" + c.GetAbsoluteXPath(true)));
        }

        [Fact]
        public void SequenceHelpers()
        {
            // The sample repeats 2, 3 so the helpers can be told apart by whether they act on the
            // first occurrence, the last one or every one.
            var bytes = new List<byte> { 1, 2, 3, 4, 2, 3 };
            Assert.True(bytes.StartsWith((byte)1, (byte)2));
            Assert.True(bytes.EndsWith(new byte[] { 2, 3 }));
            // Slice takes a start index of 1 and a count of 2.
            Assert.Equal(new byte[] { 2, 3 }, bytes.Slice(1, 2));
            // TrimStart removes only the leading match, and TrimEnd removes only the trailing one.
            Assert.Equal(new byte[] { 3, 4, 2, 3 }, bytes.TrimStart(new byte[] { 1, 2 }));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, bytes.TrimEnd(new byte[] { 2, 3 }));
            // SkipOut drops the first 2 items and hands them back through head.
            Assert.Equal(new byte[] { 3, 4, 2, 3 }, bytes.SkipOut(2, out var head));
            Assert.Equal(new byte[] { 1, 2 }, head);
            Assert.Equal(new byte[] { 1, 9, 2, 3, 4, 2, 3 }, bytes.InsertAt((byte)9, 1));
            // Every occurrence of 2, 3 is replaced by 7. An empty insert or an empty pattern
            // leaves the sequence equal to the original.
            Assert.Equal(new byte[] { 1, 7, 4, 7 }, bytes.ReplaceSequence(new byte[] { 2, 3 }, new byte[] { 7 }));
            Assert.Equal(bytes, bytes.InsertAt(new byte[0], 1));
            Assert.Equal(bytes, bytes.ReplaceSequence(new byte[0], new byte[] { 7 }));
            Assert.Equal(new byte[] { 1, 0, 3, 4, 0, 3 }, bytes.ReplaceWhere(b => b == 2, new byte[] { 0 }));
            // 4, 2 first starts at index 3.
            Assert.Equal(3, bytes.FirstIndexOfCollection(new byte[] { 4, 2 }));
            Assert.Equal(1 ^ 2 ^ 3, new byte[] { 1, 2, 3 }.Xor());
            // Returns the innermost exception's message, not the outer one.
            Assert.Equal("inner", new Exception("outer", new Exception("inner")).GetInnerExceptionMessage());
        }
    }
}
