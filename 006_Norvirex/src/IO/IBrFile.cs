using System;
using System.Linq;
using System.IO;

namespace Norvirex.IO
{
    /// <summary>
    /// The values equal System.IO.FileMode, from CreateNew = 1 through Append = 6. A cast between
    /// the two enums keeps the meaning, so reordering or renumbering here breaks that mapping.
    /// </summary>
    public enum BrFileMode
    {
        //
        // 概要:
        //     Specifies that the operating system should create a new file. This requires System.Security.Permissions.FileIOPermissionAccess.Write
        //     permission. If the file already exists, an System.IO.IOException exception is
        //     thrown.
        CreateNew = 1,
        //
        // 概要:
        //     Specifies that the operating system should create a new file. If the file already
        //     exists, it will be overwritten. This requires System.Security.Permissions.FileIOPermissionAccess.Write
        //     permission. System.IO.FileMode.Create is equivalent to requesting that if the
        //     file does not exist, use CreateNew; otherwise, use Truncate. If the file already
        //     exists but is a hidden file, an System.UnauthorizedAccessException exception is
        //     thrown.
        Create = 2,
        //
        // 概要:
        //     Specifies that the operating system should open an existing file. The ability
        //     to open the file is dependent on the value specified by the System.IO.FileAccess
        //     enumeration. A System.IO.FileNotFoundException exception is thrown if the file
        //     does not exist.
        Open = 3,
        //
        // 概要:
        //     Specifies that the operating system should open a file if it exists; otherwise,
        //     a new file should be created. If the file is opened with FileAccess.Read, System.Security.Permissions.FileIOPermissionAccess.Read
        //     permission is required. If the file access is FileAccess.Write, System.Security.Permissions.FileIOPermissionAccess.Write
        //     permission is required. If the file is opened with FileAccess.ReadWrite, both
        //     System.Security.Permissions.FileIOPermissionAccess.Read and System.Security.Permissions.FileIOPermissionAccess.Write
        //     permissions are required.
        OpenOrCreate = 4,
        //
        // 概要:
        //     Specifies that the operating system should open an existing file. When the file
        //     is opened, it should be truncated so that its size is zero bytes. This requires
        //     System.Security.Permissions.FileIOPermissionAccess.Write permission. Attempts
        //     to read from a file opened with FileMode.Truncate cause an System.ArgumentException
        //     exception.
        Truncate = 5,
        //
        // 概要:
        //     Opens the file if it exists and seeks to the end of the file, or creates a new
        //     file. This requires System.Security.Permissions.FileIOPermissionAccess.Append
        //     permission. FileMode.Append can be used only in conjunction with FileAccess.Write.
        //     Trying to seek to a position before the end of the file throws an System.IO.IOException
        //     exception, and any attempt to read fails and throws an System.NotSupportedException
        //     exception.
        Append = 6,
    }

    /// <summary>
    /// File access supplied per platform. Streams from Open and OpenRead belong to the caller, who
    /// must dispose them to close the file. Otherwise the handle stays open until collection, and
    /// later Delete or Open calls on the same file can fail. Length returns a long, so sizes beyond
    /// the int range fit.
    /// </summary>
    public interface IBrFileInfo
    {
        /// <summary>
        /// ファイルストリームを開く
        /// 利用終了後は必ずデストラクタを発行し、クローズすること
        /// </summary>
        /// <param name="mode">アクセスモード</param>
        /// <returns>オープンしたストリーム</returns>
        Stream Open(BrFileMode mode);

        /// <summary>
        /// ファイルストリームを読み込みモードで開く
        /// 利用終了後は必ずデストラクタを発行し、クローズすること
        /// </summary>
        /// <returns>オープンしたストリーム</returns>
        Stream OpenRead();

        /// <summary>
        /// ファイルを削除する
        /// </summary>
        void Delete();

        /// <summary>
        /// ファイルが存在するか取得する
        /// </summary>
        bool Exists();

        /// <summary>
        /// ファイルのサイズを取得する
        /// </summary>
        long Length();

        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        string GetFileName();

        /// <summary>
        /// Pairs with GetFileName: GetFileName gives the bare name, and this gives the full path.
        /// </summary>
        string GetAbsolutePath();
    }
}
