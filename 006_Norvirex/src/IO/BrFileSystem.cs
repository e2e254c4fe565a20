/*
 * Wraps System.IO FileInfo and DirectoryInfo behind the IBrFileInfo and IBrDirectoryInfo
 * interfaces. BrFileSystem is the factory and takes either a path or an existing info object.
 * BrDirectoryInfo hands out further wrappers for its children, building child file paths by
 * joining with a slash. Each wrapper holds one info object and forwards calls to it, so the
 * cached-state behaviour of FileInfo and DirectoryInfo carries through.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Norvirex.IO
{
	public class BrFileSystem
	{
		/// <summary>
		/// Internal, so only code in this assembly can create the factory.
		/// </summary>
		internal BrFileSystem()
		{
		}

		public IBrFileInfo CreateBrFileInfo(string path)
		{
			FileInfo fileInfo = new FileInfo(path);
			return new BrFileInfo(fileInfo);
		}

		public IBrDirectoryInfo CreateBrDirectoryInfo(string path)
		{
			DirectoryInfo dirInfo = new DirectoryInfo(path);
			return new BrDirectoryInfo(dirInfo);
		}

		public IBrFileInfo CreateBrFileInfo(System.IO.FileInfo info)
		{
			return new BrFileInfo(info);
		}

		public IBrDirectoryInfo CreateBrDirectoryInfo(DirectoryInfo info)
		{
			return new BrDirectoryInfo(info);
		}
	}

	class BrFileInfo : IBrFileInfo
	{
		private FileInfo _fileInfo;

		internal BrFileInfo(FileInfo fileInfo)
		{
			_fileInfo = fileInfo;
		}

		/// <summary>
		/// Maps each BrFileMode to the FileMode of the same name; any other value throws
		/// NotImplementedException.
		/// </summary>
		private static FileMode GetFileMode(BrFileMode mode)
		{
			switch (mode)
			{
				case BrFileMode.CreateNew:
					return FileMode.CreateNew;
				case BrFileMode.Create:
					return FileMode.Create;
				case BrFileMode.Open:
					return FileMode.Open;
				case BrFileMode.OpenOrCreate:
					return FileMode.OpenOrCreate;
				case BrFileMode.Truncate:
					return FileMode.Truncate;
				case BrFileMode.Append:
					return FileMode.Append;
			}

			throw new NotImplementedException("Unknown file mode");
		}

		public Stream Open(BrFileMode mode)
		{
			// Append goes through File.Open by full path. Every other mode is translated by
			// GetFileMode, so an unmapped value throws before any file is touched.
			return mode == BrFileMode.Append ? System.IO.File.Open(_fileInfo.FullName, FileMode.Append) : _fileInfo.Open(GetFileMode(mode));
		}

		public Stream OpenRead()
		{
			return _fileInfo.OpenRead();
		}

		public void Delete()
		{
			_fileInfo.Delete();
		}

		public bool Exists()
		{
			return _fileInfo.Exists;
		}

		public long Length()
		{
			return _fileInfo.Length;
		}

		public string GetFileName()
		{
			return _fileInfo.Name;
		}

		public string GetAbsolutePath()
		{
			return _fileInfo.FullName;
		}
	}

	class BrDirectoryInfo : IBrDirectoryInfo
	{
		// https://docs.microsoft.com/en-us/dotnet/api/system.io.fileinfo.fullname?view=net-5.0#System_IO_FileInfo_FullName
		// FullName return value is same as “/” for all operating system.
		const string Separator = "/";

		private DirectoryInfo _directoryInfo;

		public BrDirectoryInfo(DirectoryInfo info)
		{
			_directoryInfo = info;
		}

		public void Create()
		{
			_directoryInfo.Create();
		}

		public bool Exists()
		{
			return _directoryInfo.Exists;
		}

		public void Delete()
		{
			_directoryInfo.Delete();
		}

		public IBrFileInfo CreateNewFile(string newFileName)
		{
			// Example: FullName "/data/out" and "a.txt" give "/data/out/a.txt"; a path already
			// ending in "/" gets no second one.
			string path = _directoryInfo.FullName;

			// check last directory separate character
			string fileFullPath = path.EndsWith(Separator) ? path + newFileName : path + Separator + newFileName;

			FileInfo fileInfo = new FileInfo(fileFullPath);
			// FileInfo.Create replaces an existing file with an empty one and returns an open
			// stream. Disposing that stream at once releases the handle, so the returned wrapper
			// can reopen the file.
			fileInfo.Create().Dispose();
			return new BrFileInfo(fileInfo);
		}

		public IBrDirectoryInfo CreateNewFolder(string newFolderName)
		{
			return new BrDirectoryInfo(_directoryInfo.CreateSubdirectory(newFolderName));
		}

		public List<IBrFileInfo> GetFiles()
		{
			FileInfo[] fileInfos = _directoryInfo.GetFiles();
			var fileList = new List<IBrFileInfo>();
			foreach (FileInfo fileInfo in fileInfos)
				fileList.Add(new BrFileInfo(fileInfo));

			return fileList;
		}

		public IBrFileInfo GetFile(string fileName)
		{
			string path = _directoryInfo.FullName;

			// check last directory separate character
			string fileFullPath = path.EndsWith(Separator) ? path + fileName : path + Separator + fileName;

			FileInfo fileInfo = new FileInfo(fileFullPath);

			// Returns null rather than throwing when no such file exists, so callers must check
			// for null.
			if(!fileInfo.Exists)
				return null;

			return new BrFileInfo(fileInfo);
		}
	}
}
