using System;
using System.Collections.Generic;

namespace Norvirex.IO
{
    /// <summary>
    /// Directory access supplied per platform. Create, Exists and Delete act on this directory.
    /// CreateNewFile and CreateNewFolder act on a child and return its info.
    /// </summary>
    public interface IBrDirectoryInfo
    {
        /// <summary>
        /// ディレクトリを作成する
        /// </summary>
        void Create();

        /// <summary>
        /// ディレクトリが存在するか取得する
        /// </summary>
        /// <returns>true:存在する,false:存在しない</returns>
        bool Exists();

        /// <summary>
        /// ディレクトリ削除する
        /// </summary>
        void Delete();

        /// <summary>
        /// 空ファイルを作成する
        /// </summary>
        /// <param name="newFileName">新しいファイル名</param>
        /// <returns>作成した新しいファイル情報</returns>
        IBrFileInfo CreateNewFile(String newFileName);

        /// <summary>
        /// フォルダを作成する
        /// </summary>
        /// <param name="newFolderName">新しいフォルダ名</param>
        /// <returns>作成した新しいフォルダ情報</returns>
        IBrDirectoryInfo CreateNewFolder(String newFolderName);

        /// <summary>
        /// 配下のファイル一覧を取得する
        /// </summary>
        /// <returns>ファイル一覧</returns>
        List<IBrFileInfo> GetFiles();

        /// <summary>
        /// ファイルを指定して取得する
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>ファイル情報</returns>
        IBrFileInfo GetFile(String fileName);
    }
}
