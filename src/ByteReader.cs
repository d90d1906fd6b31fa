/*
 * Reads a text asset as UTF-8 and returns its non-blank lines, trimmed. Splitting on '\n' and then
 * trimming also drops the '\r' of Windows line ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace sharedRuntime
{
    public class ByteReader
    {
        string text;

        public ByteReader(TextAsset asset)
        {
            text = StringTools.StringFromBytes(asset.bytes);
        }

        public List<string> ReadList()
        {
            List<string> list = new List<string>();
            foreach (var line in text.Split('\n'))
            {
                if (line.Trim().Length > 0)
                {
                    list.Add(line.Trim());
                }
            }
            return list;
        }
    }
}
