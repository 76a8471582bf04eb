/*
 * Lets MessagePack serialize MstViewRoot_MMItem as a map keyed by field-name strings, and resolves
 * no other type. GetFormatter returns a per-type cached formatter. The cache's static constructor
 * asks the helper, which maps the type through a dictionary to a switch case that builds the
 * formatter. Serialize writes a fixed nine-entry map of prebuilt key bytes and values. Deserialize
 * accepts keys in any order, matches each by length and then by bytes, fills a fresh object and
 * skips entries it does not recognise.
 */
#pragma warning disable 168 // variable declared but not used
#pragma warning disable 219 // assigned but its value is never used
#pragma warning disable 414 // assigned but its value is never used
#pragma warning disable 162 // Unreachable code

#region Generated MessagePack Resolvers

// ReSharper disable RedundantNameQualifier
// ReSharper disable InconsistentNaming

namespace MessagePack {
    using System;
    using MessagePack;

    internal class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// Single shared instance; the constructor below is private, so callers go through this
        /// field.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new GeneratedMessagePackResolver();

        GeneratedMessagePackResolver()
        {
        }

        /// <summary>
        /// Returns null for any type the helper does not know, which under the MessagePack resolver
        /// contract means this resolver has no formatter for T.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.Formatter;
        }

        /// <summary>
        /// The runtime runs this static constructor once per closed T, so the lookup and formatter
        /// creation happen at most once per type and later calls just read the field.
        /// </summary>
        static class FormatterCache<T>
        {
            public static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                // When the helper returns null, Formatter keeps its default null, so an unknown
                // type keeps answering null rather than throwing.
                if (f != null)
                {
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }

        private static class GeneratedMessagePackResolverGetFormatterHelper
        {
            /// <summary>
            /// Maps each handled type to a case number of the switch in GetFormatter; a new
            /// formatted type needs both an entry here and a matching case.
            /// </summary>
            static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

            static GeneratedMessagePackResolverGetFormatterHelper()
            {
                lookup = new global::System.Collections.Generic.Dictionary<Type, int>(1)
                {
                    {typeof(global::MstViewRoot_MMItem), 0 },
                };
            }

            internal static object GetFormatter(Type t)
            {
                int key;
                if (!lookup.TryGetValue(t, out key)) return null;

                switch (key)
                {
                    case 0: return new GeneratedMessagePackResolver.MstViewRoot_MMItemFormatter();
                    default: return null;
                }
            }
        }

        internal sealed class MstViewRoot_MMItemFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::MstViewRoot_MMItem>
        {
            /// <summary>
            /// Each key goes through WriteRaw, which copies bytes verbatim, so its span must
            /// already be a complete MessagePack string encoding; the field's value follows it.
            /// </summary>
            public void Serialize(ref MessagePackWriter writer, global::MstViewRoot_MMItem value, global::MessagePack.MessagePackSerializerOptions options)
            {
                // A null object becomes a single nil value, matching the TryReadNil check in
                // Deserialize.
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                var formatterResolver = options.Resolver;
                // This count must equal the nine key/value pairs written below; adding or removing
                // a field without updating it leaves the map malformed for readers.
                writer.WriteMapHeader(9);
                writer.WriteRaw(GetSpan_key());
                writer.Write(value.key);
                writer.WriteRaw(GetSpan_rootDisplayName());
                // String fields go through the resolver's string formatter, while int and bool
                // fields use the writer's direct overloads.
                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.rootDisplayName, options);
                writer.WriteRaw(GetSpan_prefab());
                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.prefab, options);
                writer.WriteRaw(GetSpan_bgmName());
                formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.bgmName, options);
                writer.WriteRaw(GetSpan_showTitle());
                writer.Write(value.showTitle);
                writer.WriteRaw(GetSpan_showHeader());
                writer.Write(value.showHeader);
                writer.WriteRaw(GetSpan_showFooter());
                writer.Write(value.showFooter);
                writer.WriteRaw(GetSpan_showDisplayBtn());
                writer.Write(value.showDisplayBtn);
                writer.WriteRaw(GetSpan_activeFooterBtn());
                writer.Write(value.activeFooterBtn);
            }

            /// <summary>
            /// Starts from a default-constructed object, so a field whose key is absent keeps its
            /// initial value, and a key that appears twice is assigned twice with the later value
            /// kept.
            /// </summary>
            public global::MstViewRoot_MMItem Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                // DepthStep raises the reader's nesting depth and enforces the security limit; the
                // Depth-- before returning restores it for the caller.
                options.Security.DepthStep(ref reader);
                var formatterResolver = options.Resolver;
                var length = reader.ReadMapHeader();
                var ____result = new global::MstViewRoot_MMItem();

                for (int i = 0; i < length; i++)
                {
                    // The key's content bytes are switched on by length to narrow the candidates
                    // before any byte comparison; for example, a 10-byte key can only be
                    // showHeader or showFooter.
                    var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                    switch (stringKey.Length)
                    {
                        case 3:
                            // GetKey reads a chunk of the key through the ref span and advances
                            // it; the only 3-byte field needs a single comparison.
                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7955819UL) { goto default; }
                            ____result.key = reader.ReadInt32();
                            break;
                        case 15:
                            // Two fields share length 15, so the first chunk picks the candidate
                            // and a second GetKey call over the remaining bytes confirms it; a
                            // mismatch at either step falls to default.
                            var keyValue = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                            if (keyValue == 8018207745829528417UL)
                            {
                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 31090076174087279UL) { goto default; }
                                ____result.activeFooterBtn = reader.ReadBoolean();
                            }
                            else if (keyValue == 8102935897301806962UL)
                            {
                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28549237343609196UL) { goto default; }
                                ____result.rootDisplayName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            }
                            else
                            {
                                goto default;
                            }

                            break;
                        case 6:
                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 108170469274224UL) { goto default; }
                            ____result.prefab = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            break;
                        case 7:
                            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28549237342824290UL) { goto default; }
                            ____result.bgmName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            break;
                        case 9:
                            // Slice(1) drops the first byte of the serialized key span, so the
                            // comparison covers just the content bytes returned by ReadStringSpan.
                            if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_showTitle().Slice(1))) { goto default; }
                            ____result.showTitle = reader.ReadBoolean();
                            break;
                        case 10:
                            // showHeader and showFooter both have length 10; their first chunks
                            // differ, and the remaining bytes of each are checked against the same
                            // value.
                            var keyValue2 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                            if (keyValue2 == 7233173838449567859UL)
                            {
                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 29285UL) { goto default; }
                                ____result.showHeader = reader.ReadBoolean();
                            }
                            else if (keyValue2 == 8390046979256707187UL)
                            {
                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 29285UL) { goto default; }
                                ____result.showFooter = reader.ReadBoolean();
                            }
                            else
                            {
                                goto default;
                            }

                            break;
                        case 14:
                            // Same byte-for-byte check as the length-9 case, for the only 14-byte
                            // key.
                            if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_showDisplayBtn().Slice(1))) { goto default; }
                            ____result.showDisplayBtn = reader.ReadBoolean();
                            break;
                        default:
                            // An unknown key, or a known length whose bytes do not match, still
                            // has a value after it; Skip consumes that value so the next iteration
                            // starts at a key.
                            reader.Skip();
                            break;
                    }
                }

                reader.Depth--;
                return ____result;
            }

            /// <summary>
            /// Each span holds a field's complete serialized key exactly as Serialize writes it,
            /// and Deserialize reuses two of them for comparison.
            /// </summary>
            private static ReadOnlySpan<byte> GetSpan_key()
            {
                return new byte[]{163, 107, 101, 121};
            }

            private static ReadOnlySpan<byte> GetSpan_rootDisplayName()
            {
                return new byte[]{175, 114, 111, 111, 116, 68, 105, 115, 112, 108, 97, 121, 78, 97, 109, 101};
            }

            private static ReadOnlySpan<byte> GetSpan_prefab()
            {
                return new byte[]{166, 112, 114, 101, 102, 97, 98};
            }

            private static ReadOnlySpan<byte> GetSpan_bgmName()
            {
                return new byte[]{167, 98, 103, 109, 78, 97, 109, 101};
            }

            private static ReadOnlySpan<byte> GetSpan_showTitle()
            {
                return new byte[]{169, 115, 104, 111, 119, 84, 105, 116, 108, 101};
            }

            private static ReadOnlySpan<byte> GetSpan_showHeader()
            {
                return new byte[]{170, 115, 104, 111, 119, 72, 101, 97, 100, 101, 114};
            }

            private static ReadOnlySpan<byte> GetSpan_showFooter()
            {
                return new byte[]{170, 115, 104, 111, 119, 70, 111, 111, 116, 101, 114};
            }

            private static ReadOnlySpan<byte> GetSpan_showDisplayBtn()
            {
                return new byte[]{174, 115, 104, 111, 119, 68, 105, 115, 112, 108, 97, 121, 66, 116, 110};
            }

            private static ReadOnlySpan<byte> GetSpan_activeFooterBtn()
            {
                return new byte[]{175, 97, 99, 116, 105, 118, 101, 70, 111, 111, 116, 101, 114, 66, 116, 110};
            }
        }
    }
}

#endregion
