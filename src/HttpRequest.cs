using UnityEngine;
using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// File downloads from the game server: content archives unpacked into persistentDataPath, asset
/// bundles saved under persistentDataPath/AssetBundle/, and textures.
/// </summary>
public class HttpRequest : SingletonMonoBehaviour<HttpRequest> {

	/// <summary>
	/// Gets the zip at path and unpacks it into persistentDataPath (entry names are paths relative
	/// to it, e.g. Texture/CROP/Farm/null.png). The callback gets false when either step fails.
	/// </summary>
	public void DownloadContentSave(string path, Action<bool> callback)
	{
		StartCoroutine(contentSave(path, callback));
	}

	private IEnumerator contentSave(string path, Action<bool> callback)
	{
		WWW www = new WWW(fileUrl(path));
		yield return StartCoroutine(waitDownload(www, true));

		bool isOk = downloaded(www) && unzip(www.bytes, Application.persistentDataPath);
		www.Dispose();
		CommonFunc.Instance().debugLog("DownloadContentSave " + path + " : " + isOk);
		callback(isOk);
	}

	/// <summary>
	/// Gets the .unity3d file at path and saves it as persistentDataPath/AssetBundle/..., keeping
	/// the part of path from "AssetBundle" on.
	/// </summary>
	public IEnumerator downloadAssetBundle(string path, Action<bool> callback)
	{
		WWW www = new WWW(fileUrl(path));
		yield return StartCoroutine(waitDownload(www, true));

		bool isOk = downloaded(www);
		if (isOk) {
			int index = path.IndexOf("AssetBundle");
			string savePath = Path.Combine(Application.persistentDataPath, path.Substring(index < 0 ? 0 : index).TrimStart('/'));
			try {
				Directory.CreateDirectory(Path.GetDirectoryName(savePath));
				File.WriteAllBytes(savePath, www.bytes);
			}
			catch (Exception e) {
				CommonFunc.Instance().debugLog(e.Message);
				isOk = false;
			}
		}
		www.Dispose();
		CommonFunc.Instance().debugLog("downloadAssetBundle " + path + " : " + isOk);
		callback(isOk);
	}

	/// <summary>
	/// Gets the image at path; the callback gets a TextureDL holding it, or null on failure.
	/// </summary>
	public void DownloadTexture(string path, Action<TextureDL> callback)
	{
		StartCoroutine(textureLoad(path, callback));
	}

	private IEnumerator textureLoad(string path, Action<TextureDL> callback)
	{
		WWW www = new WWW(fileUrl(path));
		yield return StartCoroutine(waitDownload(www, false));

		TextureDL textureDL = null;
		if (downloaded(www) && www.bytes.Length > 0) {
			textureDL = new TextureDL();
			textureDL.path = path;
			textureDL.texture = new Texture2D(0, 0);
			textureDL.texture.LoadImage(www.bytes);
		}
		www.Dispose();
		callback(textureDL);
	}

	private static string fileUrl(string path)
	{
		if (path.IndexOf("://") >= 0) {
			return path;
		}
		return ApiRequest.SERVER_URL + path.TrimStart('/');
	}

	/// <summary>
	/// Waits for the download, showing its progress on the title's download view. Gives up when the
	/// progress has not moved for AppDefine.SERVER_TIMEOUT_TIME seconds.
	/// </summary>
	private IEnumerator waitDownload(WWW www, bool showProgress)
	{
		TitleDLView dlView = null;
		if (showProgress) {
			GameObject baseObj = GameObject.Find("Base");
			TitleBase titleBase = (baseObj != null) ? baseObj.GetComponent<TitleBase>() : null;
			if (titleBase != null) {
				dlView = titleBase.titleDLView;
			}
		}

		float progress = -1.0f;
		float lastTime = Time.realtimeSinceStartup;
		while (!www.isDone) {
			if (www.progress != progress) {
				progress = www.progress;
				lastTime = Time.realtimeSinceStartup;
				if (dlView != null) {
					dlView.changeDlProgressNum((int)(progress * 100.0f));
				}
			}
			else if (Time.realtimeSinceStartup - lastTime >= AppDefine.SERVER_TIMEOUT_TIME) {
				yield break;
			}
			yield return null;
		}
	}

	private static bool downloaded(WWW www)
	{
		if (!www.isDone) {
			CommonFunc.Instance().debugLog("download timeout");
			return false;
		}
		if (!string.IsNullOrEmpty(www.error)) {
			CommonFunc.Instance().debugLog("download error : " + www.error);
			return false;
		}
		return true;
	}

	private static bool unzip(byte[] bytes, string folder)
	{
		// A zip starts with "PK".
		if (bytes == null || bytes.Length < 4 || bytes[0] != 'P' || bytes[1] != 'K') {
			CommonFunc.Instance().debugLog("unzip : not a zip");
			return false;
		}
		try {
			string root = Path.GetFullPath(folder);
			byte[] buffer = new byte[4096];
			using (ZipInputStream zip = new ZipInputStream(new MemoryStream(bytes))) {
				ZipEntry entry;
				while ((entry = zip.GetNextEntry()) != null) {
					string target = Path.GetFullPath(Path.Combine(root, entry.Name));
					// Entries that would land outside the folder are skipped.
					if (!target.StartsWith(root + Path.DirectorySeparatorChar)) {
						continue;
					}
					if (entry.IsDirectory) {
						Directory.CreateDirectory(target);
						continue;
					}
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					using (FileStream file = File.Create(target)) {
						int size;
						while ((size = zip.Read(buffer, 0, buffer.Length)) > 0) {
							file.Write(buffer, 0, size);
						}
					}
				}
			}
			return true;
		}
		catch (Exception e) {
			CommonFunc.Instance().debugLog("unzip : " + e.Message);
			return false;
		}
	}
}
