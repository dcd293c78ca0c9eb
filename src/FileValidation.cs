using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Guards the settings and savegame files: an MD5 of the data is appended as the last 16 bytes.
/// </summary>
public static class FileValidation {
	private const int CHECKSUM_LENGTH = 16;

	/// <summary>
	/// Appends the checksum of the file's current bytes. Returns false on any I/O error.
	/// </summary>
	public static bool CalcAndAppendChecksum(string path) {
		try {
			byte[] hash;
			using (MD5 md5 = MD5.Create()) {
				hash = md5.ComputeHash(File.ReadAllBytes(path));
			}
			using (FileStream fs = new FileStream(path, FileMode.Append)) {
				fs.Write(hash, 0, hash.Length);
			}
			return true;
		} catch {
			return false;
		}
	}

	/// <summary>
	/// True when the last 16 bytes are the MD5 of everything before them. A file too short to hold
	/// a checksum, an edited or a truncated one fails, and so does any I/O error.
	/// </summary>
	public static bool VerifyChecksum(string path) {
		try {
			byte[] data = File.ReadAllBytes(path);
			int length = data.Length - CHECKSUM_LENGTH;
			if (length < 0) {
				return false;
			}
			byte[] hash;
			using (MD5 md5 = MD5.Create()) {
				hash = md5.ComputeHash(data, 0, length);
			}
			for (int i = 0; i < CHECKSUM_LENGTH; i++) {
				if (hash[i] != data[length + i]) {
					return false;
				}
			}
			return true;
		} catch {
			return false;
		}
	}
}
