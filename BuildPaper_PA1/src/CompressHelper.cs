using ICSharpCode.SharpZipLib.Zip;

namespace BuildPaper_PA1
{
    /// <summary>
    /// zip 包的解压与打包（如把 .docx 当 zip 解开、改写后再打包）
    /// </summary>
    public class CompressHelper
    {
        /// <summary>
        /// 把 zipFile 解压到 destDir（已有文件被覆盖）
        /// </summary>
        public void UnZipFile(string zipFile, string destDir)
        {
            new FastZip().ExtractZip(zipFile, destDir, null);
        }

        /// <summary>
        /// 把 srcDir 下的全部文件（含子目录，路径相对 srcDir）打包为 zipFile
        /// </summary>
        public void CreateZip(string srcDir, string zipFile)
        {
            new FastZip().CreateZip(zipFile, srcDir, true, null);
        }
    }
}
