/*
 * Finds the frame size and length of a video file by walking its container structures without
 * decoding any frames. Read tells RIFF AVI from MP4/MOV by four-byte tags and hands one
 * BinaryReader to the matching parser. ReadAvi steps through little-endian RIFF chunks up to the
 * main header. ReadMp4 walks big-endian boxes, descending recursively into moov and trak, and
 * fills one MediaDescription shared by all levels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace Video.INF
{
    /// <summary>
    /// What a video file holds: its frame size (resolution) and its length, read from the
    /// container's header (AVI, or MP4/MOV).
    /// </summary>
    public class MediaDescription
    {
        public Size resolution;
        public double duration;

        /// <summary>
        /// Reads the description of a video file; null when the file holds no video the reader
        /// understands. Throws when the file cannot be read.
        /// </summary>
        public static MediaDescription Read(string path)
        {
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (BinaryReader r = new BinaryReader(fs))
            {
                // Twelve bytes are needed for the two tags read below.
                if (fs.Length < 12) return null;
                string riff = Encoding.ASCII.GetString(r.ReadBytes(4));
                fs.Seek(8, SeekOrigin.Begin);
                string form = Encoding.ASCII.GetString(r.ReadBytes(4));
                if (riff == "RIFF" && form == "AVI ")
                    return ReadAvi(r);
                // Otherwise the same four bytes are compared with MP4/MOV box names, and the walk
                // then covers the whole file from offset 0.
                if (form == "ftyp" || form == "moov" || form == "mdat" || form == "wide" || form == "free")
                    return ReadMp4(r, 0, fs.Length, new MediaDescription());
                return null;
            }
        }

        // RIFF AVI: the main header 'avih' in LIST 'hdrl' gives the frame time, frame count and size.
        private static MediaDescription ReadAvi(BinaryReader r)
        {
            Stream s = r.BaseStream;
            while (s.Position + 8 <= s.Length)
            {
                string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                uint size = r.ReadUInt32();
                if (id == "LIST")
                {
                    // A LIST is entered rather than skipped: only its type is passed, so the next
                    // loop reads its first sub-chunk.
                    s.Seek(4, SeekOrigin.Current); // list type; its chunks follow
                    continue;
                }
                if (id == "avih")
                {
                    uint microSecPerFrame = r.ReadUInt32();
                    r.ReadBytes(12);
                    uint totalFrames = r.ReadUInt32();
                    r.ReadBytes(12);
                    int width = r.ReadInt32();
                    int height = r.ReadInt32();
                    if (width <= 0 || height <= 0) return null;
                    MediaDescription d = new MediaDescription();
                    d.resolution = new Size(width, height);
                    // The double cast keeps the product from overflowing uint; for example, 40000
                    // microseconds per frame times 250 frames gives 10 seconds.
                    d.duration = microSecPerFrame * (double)totalFrames / 1000000.0;
                    return d;
                }
                // RIFF chunks are padded to an even length, so an odd size such as 5 skips 6
                // bytes.
                s.Seek(size + (size & 1), SeekOrigin.Current);
            }
            return null;
        }

        // MP4/MOV boxes: 'mvhd' gives the length, the video track's 'tkhd' the size.
        private static MediaDescription ReadMp4(BinaryReader r, long start, long end, MediaDescription d)
        {
            Stream s = r.BaseStream;
            long pos = start;
            while (pos + 8 <= end)
            {
                s.Seek(pos, SeekOrigin.Begin);
                long size = ReadUInt32BE(r);
                string type = Encoding.ASCII.GetString(r.ReadBytes(4));
                long header = 8;
                // Size 1 means a 64-bit size follows the type, and size 0 means the box reaches
                // the end of the range. A size below the header length stops the walk, since pos
                // would not advance past the header.
                if (size == 1) { size = (long)ReadUInt64BE(r); header = 16; }
                else if (size == 0) size = end - pos;
                if (size < header) break;

                // Child boxes write into the same d, so the value returned by the nested call is
                // not needed.
                if (type == "moov" || type == "trak")
                    ReadMp4(r, pos + header, pos + size, d);
                else if (type == "mvhd")
                {
                    int version = r.ReadByte();
                    r.ReadBytes(3);
                    // Version 1 has 64-bit creation and modification times, hence 16 skipped bytes
                    // instead of 8; for example, timescale 600 and duration 6000 give 10 seconds.
                    if (version == 1)
                    {
                        r.ReadBytes(16);
                        uint timescale = ReadUInt32BE(r);
                        ulong duration = ReadUInt64BE(r);
                        if (timescale > 0) d.duration = duration / (double)timescale;
                    }
                    else
                    {
                        r.ReadBytes(8);
                        uint timescale = ReadUInt32BE(r);
                        uint duration = ReadUInt32BE(r);
                        if (timescale > 0) d.duration = duration / (double)timescale;
                    }
                }
                else if (type == "tkhd" && d.resolution.IsEmpty)
                {
                    // width and height are the last two 16.16 values of the box
                    s.Seek(pos + size - 8, SeekOrigin.Begin);
                    // Once a track has set a non-zero size, later tkhd boxes are passed over, and
                    // a track whose width or height is 0 leaves the resolution empty.
                    int width = (int)(ReadUInt32BE(r) >> 16);
                    int height = (int)(ReadUInt32BE(r) >> 16);
                    if (width > 0 && height > 0) d.resolution = new Size(width, height);
                }
                pos += size;
            }
            // Only the outermost call turns a missing resolution into null; nested calls always
            // return d, and a missing mvhd leaves duration at 0.
            if (start == 0 && d.resolution.IsEmpty) return null;
            return d;
        }

        private static uint ReadUInt32BE(BinaryReader r)
        {
            byte[] b = r.ReadBytes(4);
            // A short read at the end of the file throws instead of returning a partial value.
            if (b.Length < 4) throw new EndOfStreamException();
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        private static ulong ReadUInt64BE(BinaryReader r)
        {
            // C# evaluates operands left to right, so the high word is read first.
            return ((ulong)ReadUInt32BE(r) << 32) | ReadUInt32BE(r);
        }
    }
}
