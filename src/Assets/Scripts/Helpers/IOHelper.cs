/*
 * Thin wrappers over System.IO that ensure a directory exists and list or count files whose names
 * contain a substring.
 */
using System;
using System.IO;
using System.Collections.Generic;

public static class IOHelper {

	public static void CreateDirIfDoesntExist(string path) {
		if(!Directory.Exists(path)) {
			Directory.CreateDirectory(path);
		}
	}

	/// <summary>
	/// Returns bare file names, not full paths, matched case-sensitively; an empty containedString
	/// matches every file.
	/// </summary>
	public static List<string> GetFilesInDir(string path, string containedString) {
		DirectoryInfo dir = new DirectoryInfo(path);
		List<string> fileList = new List<string>();
		foreach (FileInfo file in dir.GetFiles()){
			if(file.Name.Contains(containedString))
				fileList.Add(file.Name);
		}
		return fileList;
	}

	public static int CountFilesInDir(string path, string containedString) {
		int count = 0;
		DirectoryInfo dir = new DirectoryInfo(path);
		if(dir!=null) {
			// GetFiles throws if the directory does not exist.
			foreach (FileInfo file in dir.GetFiles()){
				if(file.Name.Contains(containedString))
					count++;
			}
			return count;
		} 
		return 0;
	}

}
