/*
 * Packs the app's isolated-storage log file logfile.txt into gzip, zip or tar bytes held in
 * memory, and unpacks gzip or zip bytes back into a byte array. Every packing method reads the
 * whole file through Statistic.statistic, encodes it as UTF-8 and writes it into a compression
 * stream over a MemoryStream whose bytes it returns; GotoZipExt also saves its result as
 * logfile.zip. The unpacking methods read into a buffer sized from the input and double it
 * whenever it fills. Every packing method needs logfile.txt to exist already, because each opens
 * it with FileMode.Open.
 */
using ICSharpCode.SharpZipLib.GZip;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Tar;

namespace SyteNia {
    public class Zip58File {
        public Zip58File() {

        }

        /// <summary>
        /// 使用Gzip压缩
        /// </summary>
        /// <returns></returns>
        public byte[] GotoGZip() {
            return MakeInGzip();
        }

        /// <summary>
        /// 使用Gzip解压缩
        /// </summary>
        /// <param name="compressedData"></param>
        /// <returns></returns>
        public byte[] GotoUnGzip(byte[] compressedData) {
            MemoryStream compressstream = new MemoryStream(compressedData);
            compressstream.Seek(0, SeekOrigin.Begin);

            GZipInputStream gZipStream = new GZipInputStream(compressstream);
            // The first guess at the output size is the input length. An empty input returns an
            // empty array without any read, because reallen starts at 0.
            byte[] tmpbytes = new byte[compressedData.Length];
            int size = 0;
            int reallen = tmpbytes.Length;
            // Read may return fewer bytes than asked, so keep reading until the stream reports its
            // end with 0. The text unpacks to more than it packed to, so a full buffer is doubled;
            // the array is returned cut to the size bytes that were filled.
            while (reallen > 0) {
                int read = gZipStream.Read(tmpbytes, size, reallen);
                if (read <= 0) {
                    break;
                }
                size += read;
                reallen -= read;
                if (reallen == 0) {
                    // Example: 100 packed bytes that unpack to 250. The array fills at 100 and
                    // grows to 200 with 100 free, fills again and grows to 400 with 200 free,
                    // takes the last 50, and the final resize cuts it to 250.
                    System.Array.Resize(ref tmpbytes, size * 2);
                    reallen = size;
                }
            }
            System.Array.Resize(ref tmpbytes, size);
            return tmpbytes;
        }

        /// <summary>
        /// 使用Gzip压缩文件
        /// </summary>
        /// <returns></returns>
        protected byte[] MakeInGzip() {
            MemoryStream outstream = new MemoryStream(); //内存中压缩的数据 
            GZipOutputStream gZipStream= new GZipOutputStream(outstream);
            // Disposing the StreamReader at the end of the block also closes the storage stream.
            using (StreamReader logReader = new StreamReader(Statistic.statistic.OpenFile("logfile.txt", FileMode.Open, FileAccess.Read))) {
                string logText = logReader.ReadToEnd();
                int byteCount = Encoding.UTF8.GetByteCount(logText);
                byte[] byteArray = Encoding.UTF8.GetBytes(logText);
                gZipStream.Write(byteArray, 0, byteCount);
            }
            gZipStream.Flush();
            // Finish writes the gzip trailer, a checksum and a length, without closing outstream;
            // without it the returned bytes would end early and fail to unpack.
            gZipStream.Finish();    
            return outstream.ToArray();
        }

        /// <summary>
        /// 使用Zip压缩
        /// </summary>
        /// <returns></returns>
        public byte[] GotoZip() {
            // Deflate at level 6 with no password; SetLevel accepts levels from 0 to 9.
            string password = null;
            byte[] original = null;
            return MakeInMemoryZip(ref original, CompressionMethod.Deflated, 6, password);
        }

        /// <summary>
        /// 使用Zip解压缩
        /// </summary>
        /// <returns></returns>
        public byte[] GotoUnzip(byte[] compressedData) {
            int compressedLength = compressedData.Length;
            string password = null;
            MemoryStream streamToDecompress = new MemoryStream(compressedData);
            streamToDecompress.Seek(0, SeekOrigin.Begin);
            byte[] decompressedBytes = new byte[compressedLength * 3];
            using (ZipInputStream InStream = new ZipInputStream(streamToDecompress)) {
                if (password != null)
                    InStream.Password = password;
                int size = 0;
                int pos = 0;
                // Each entry is read from the start of the buffer with pos reset to 0, so when an
                // archive holds several entries the returned bytes are those of the last one. The
                // archives that GotoZip builds hold one entry.
                while (InStream.GetNextEntry() != null) {
                    size = decompressedBytes.Length;
                    pos = 0;
                    while (true) {
                        int ret = InStream.Read(decompressedBytes, pos, size);
                        if (ret <= 0) {
                            break;
                        }
                        pos += ret;
                        size -= ret;
                        // A full buffer is doubled, so a text that packs better than 3 to 1 is
                        // read whole.
                        if (size == 0) {
                            // Example: 20 packed bytes give a 60-byte buffer; once 60 bytes are
                            // read, the array becomes 120 with 60 free starting at offset 60.
                            System.Array.Resize(ref decompressedBytes, pos * 2);
                            size = pos;
                        }
                    }
                }
                // Cut to the bytes read, without the unfilled tail.
                System.Array.Resize(ref decompressedBytes, pos);
                InStream.Close();
            }
            return decompressedBytes;
        }

        /// <summary>
        /// 使用Zip压缩文件
        /// </summary>
        /// <param name="original"></param>
        /// <param name="method"></param>
        /// <param name="compressionLevel"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        protected byte[] MakeInMemoryZip(ref byte[] original, CompressionMethod method, int compressionLevel, string password) {
            //把压缩后的数据放在内存而不是文件中 
            MemoryStream outstream = new MemoryStream();

            //使用using语句保证stream正常关闭
            using (ZipOutputStream s = new ZipOutputStream(outstream)) {
                s.Password = password;
                // A Stored entry is copied without compression, so a level matters only for the
                // other methods.
                if (method != CompressionMethod.Stored)
                    s.SetLevel(compressionLevel);
                ZipEntry entry = new ZipEntry("logfile.txt");
                entry.CompressionMethod = method;
                // Data written goes into the most recently opened entry, so PutNextEntry must come
                // before Write.
                s.PutNextEntry(entry);
                //record texts
                using (StreamReader logReader = new StreamReader(Statistic.statistic.OpenFile("logfile.txt", FileMode.Open, FileAccess.Read))) {
                    string logText = logReader.ReadToEnd();
                    int byteCount = Encoding.UTF8.GetByteCount(logText);
                    byte[] byteArray = Encoding.UTF8.GetBytes(logText);
                    s.Write(byteArray, 0, byteCount);//将byteArray数组的数据压缩到内存中
                }
            }
            // By this point the using block has disposed the ZipOutputStream, which finishes the
            // archive by writing its central directory. MemoryStream.ToArray still returns the
            // bytes after the stream is closed.
            return outstream.ToArray();//返回压缩后的数据流
        }

        /// <summary>
        /// 使用Zip压缩
        /// </summary>
        /// <returns></returns>
        public byte[] GotoZipExt() {
            string password = null;
            byte[] original = null;

            // Level 7 here against level 6 in GotoZip, so the two methods can give different bytes
            // for the same log.
            MemoryStream byteInStream = MakeInMemoryZipExt(ref original, CompressionMethod.Deflated, 7, password);
            byte[] streamOut = byteInStream.ToArray();
            try {
                // FileMode.Create replaces any earlier logfile.zip. A storage error while saving
                // is swallowed and the bytes are returned either way, so the result does not show
                // whether the file was written.
                using (Stream zipFile = Statistic.statistic.OpenFile("logfile.zip", FileMode.Create, FileAccess.Write)) {
                    zipFile.Write(streamOut, 0, streamOut.Length);
                }
            } catch (IsolatedStorageException) {
            }
            return streamOut;
        }

        /// <summary>
        /// 使用Zip压缩文件
        /// </summary>
        /// <param name="original"></param>
        /// <param name="method"></param>
        /// <param name="compressionLevel"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        protected MemoryStream MakeInMemoryZipExt(ref byte[] original, CompressionMethod method, int compressionLevel, string password) {
            //把压缩后的数据放在内存而不是文件中 
            MemoryStream outstream = new MemoryStream();

            //使用using语句保证stream正常关闭
            using (ZipOutputStream s = new ZipOutputStream(outstream)) {
                s.Password = password;
                if (method != CompressionMethod.Stored)
                    s.SetLevel(compressionLevel);
                ZipEntry entry = new ZipEntry("logfile.txt");
                entry.CompressionMethod = method;
                s.PutNextEntry(entry);
                //record texts
                using (StreamReader logReader = new StreamReader(Statistic.statistic.OpenFile("logfile.txt", FileMode.Open, FileAccess.Read))) {
                    string logText = logReader.ReadToEnd();
                    int byteCount = Encoding.UTF8.GetByteCount(logText);
                    byte[] byteArray = Encoding.UTF8.GetBytes(logText);
                    s.Write(byteArray, 0, byteCount);//将byteArray数组的数据压缩到内存中
                }
            }
            // Disposal has already closed this stream, so callers can still use ToArray on it, as
            // GotoZipExt does, but cannot read from it or seek in it.
            return outstream;//返回压缩后的数据流
        }

        /// <summary>
        /// 使用Tar打包
        /// </summary>
        /// <returns></returns>
        public byte[] GotoTar() {
            // Tar stores the text rather than compressing it, so the output is at least the text's
            // size plus 512-byte header and padding blocks.
            MemoryStream outstream = new MemoryStream();
            using (TarOutputStream s = new TarOutputStream(outstream)) {
                using (StreamReader logReader = new StreamReader(Statistic.statistic.OpenFile("logfile.txt", FileMode.Open, FileAccess.Read))) {
                    string logText = logReader.ReadToEnd();
                    int byteCount = Encoding.UTF8.GetByteCount(logText);
                    TarEntry entry = TarEntry.CreateTarEntry("logfile.txt");
                    // The header's size must be the number of bytes written below.
                    entry.Size = byteCount;
                    entry.GroupId = 12;
                    entry.UserId = 14;
                    entry.UserName = "UserName";
                    entry.GroupName = "GroupName";
                    entry.TarHeader.Mode = 12345;
                    // PutNextEntry writes the header immediately, so Size and the other header
                    // fields must be set before this call.
                    s.PutNextEntry(entry);
                    byte[] byteArray = Encoding.UTF8.GetBytes(logText);

                    s.Write(byteArray, 0, byteCount);//将byteArray数组的数据写入内存中
                }
            }
            // Disposing the TarOutputStream writes the end-of-archive blocks before ToArray reads
            // the bytes.
            return outstream.ToArray();
        }
    }
}
