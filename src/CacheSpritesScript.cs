/*
 * Keeps sprites and textures in memory, keyed by url or name, and writes textures to PNG files in
 * a "featured" folder. When the in-memory dictionary lacks a texture, a later lookup rebuilds it
 * from that file. The scene instance publishes itself through Instance in Awake.
 * SetTextureToDictionary stores a texture once and writes it to disk, and GetTextureFromDictionary
 * checks the dictionary first and then falls back to the file. Separate helpers, including two
 * static ones, save and load PNGs directly under persistentDataPath, using the url as a relative
 * path.
 */
using System.IO;
using System.IO.IsolatedStorage;
using UnityEngine;

public class CacheSpritesScript : MonoBehaviour {
	private const string TAG = "CacheSpritesScript";

	public static CacheSpritesScript Instance { get { return instance; } }

	private static CacheSpritesScript instance;
	private const char SEPARATOR_STRING = '/';

	void Awake () {
		// Each Awake overwrites the shared reference, so Instance points to the most recently
		// awakened component and is null before any Awake has run.
		instance = this;
		ClearHomeCache();
	}

	public Sprite[] mCurrentSprites = new Sprite[15];
	public Sprite[] mPreSprites = new Sprite[15];
	public Sprite[] mPostSprites = new Sprite[15];
	public Sprite[] mFirstSprites = new Sprite[6];
	public Sprite[] mRightSprites = new Sprite[6];
	public Sprite[] mCenterSprites = new Sprite[10];

	public Sprite fullTransparentSprite;
	public Sprite halfTransparentSprite;

	private const string FILE_CATEGORY = "featured";
	private const int FEATURED_CARD_WIDTH = 333;
	private const int FEATURED_CARD_HEIGHT = 250;

	public void ClearHomeCache() {
		// Only the right-side slots are cleared, and the count of 6 matches that array's length;
		// the other sprite arrays keep their contents.
		for (int i = 0; i < 6; i++) {
			mRightSprites[i] = null;
		}
	}

	public void AddToDictionary(string url, Sprite sprite) {
		if (url == null || null == sprite) {
			VRLog.w(TAG, "Add to dictionary entry param failed");
			return;
		}
		// Two cards may download one url at once: the later sprite takes the url's entry.
		mSpritesDictionary[url] = sprite;
	}

	private System.Collections.Generic.Dictionary<string, Sprite> mSpritesDictionary = 
		new System.Collections.Generic.Dictionary<string, Sprite>();

	private System.Collections.Generic.Dictionary<string, Texture2D> mTextureDictionary =
		new System.Collections.Generic.Dictionary<string, Texture2D>();

	public Sprite GetSpriteFromDict(string url) {
		// A null url makes ContainsKey throw ArgumentNullException instead of reaching the
		// warning.
		if (!mSpritesDictionary.ContainsKey(url)) {
			VRLog.w(TAG, "This url : " + url + " is not in the texture dictionary");
			return null;
		}
		return mSpritesDictionary[url];
	}

	public void CacheTexture(string name, Texture2D texture) {
		if (name == null || null == texture) {
			VRLog.w(TAG, "Add to texture entry param failed");
			return;
		}
		// Add throws ArgumentException if the name is already present. These names share one
		// dictionary with the url keys used by SetTextureToDictionary.
		mTextureDictionary.Add(name, texture);
	}

	public Texture2D GetCachedTexture(string name) {
		if (!mTextureDictionary.ContainsKey(name)) {
			VRLog.w(TAG, "This url : " + name + " is not in the texture dictionary");
			return null;
		}
		return mTextureDictionary[name];
	}

	public void SetTextureToDictionary(string url, Texture2D texture) {
		if (url == null || null == texture) {
			VRLog.w(TAG, "SET. Add to dictionary entry param failed");
			return;
		}

		// The first texture stored for a url wins. Later ones are ignored and never written to
		// disk.
		if (mTextureDictionary.ContainsKey(url)) {
			VRLog.i(TAG, "SET. Url has already been saved in dictionary : " + url +
				" , don't need to save again, so returns");
			return;
		} else {
			VRLog.i(TAG, "SET. Url has not been set to dictionary : " + url + " , save it in dictionary and file now");
		}

		mTextureDictionary.Add(url, texture);

		// Also save to file, for it may be needed in other process
		PrepareSaveTextureToFile(url, texture);
	}

	public Texture2D GetTextureFromDictionary(string url) {

		if (string.IsNullOrEmpty(url)) {
			VRLog.w(TAG, "GET. Get texture from dictionary or file entry param null or empty");
			return null;
		}

		if (mTextureDictionary.ContainsKey(url)) {
			VRLog.i(TAG, "GET. Url found in dictionary : " + url);
			return mTextureDictionary[url];
		}

		VRLog.i(TAG, "GET. Url not found in dictionary, because maybe vr just replugged : " + url + " , load from file");
		// The texture loaded from file is not put back into the dictionary, so every miss reads
		// the file again and builds a new texture.
		return GetTextureFromFile(url);
	}

	private void PrepareSaveTextureToFile(string url, Texture2D texture) {

		// 0. Check

		if (string.IsNullOrEmpty(url)) {
			VRLog.w(TAG, "SET. Prepare save entry param null or empty");
			return;
		}

		// 2. Save texture to file
		string[] pathName = url.Split(SEPARATOR_STRING);
		string name = pathName[pathName.Length - 2] + pathName[pathName.Length - 1];

		ProcessSave(texture, name, FILE_CATEGORY);
	}

	private void ProcessSave(Texture2D texture, string fileName, string directory) {
		byte[] _bytes = texture.EncodeToPNG();
		string path = PathForFile(fileName, directory);

		VRLog.i(TAG, "SET. As the url not saved, save file to the path now: " + path);
		this.SaveNativeFile(_bytes, path);
	}

	private void SaveNativeFile(byte[] bytes, string path) {
		// FileMode.Create truncates any existing file, so saving the same name again replaces its
		// contents.
		using (FileStream _file = new FileStream(path, FileMode.Create)) {
			_file.Write(bytes, 0, bytes.Length);
			_file.Flush();
		}
	}

	private Texture2D GetTextureFromFile(string url) {
		if (string.IsNullOrEmpty(url)) {
			VRLog.w(TAG, "GET. Add to dictionary entry param null or empty");
			return null;
		}

		// 1. Get exact name from url and directory
		string[] pathName = url.Split(SEPARATOR_STRING);
		// This must build the name exactly as PrepareSaveTextureToFile does, or the load looks for
		// a different file than the one saved.
		string fileName = pathName[pathName.Length - 2] + pathName[pathName.Length - 1];

		return this.ProcessLoad(fileName, FILE_CATEGORY);
	}

	private Texture2D ProcessLoad(string fileName, string directory) {
		string path = PathForFile(fileName, directory);
		VRLog.i(TAG, "GET. Load from file, path : " + path);

		return this.GetNativeFile(path);
	}

	private Texture2D GetNativeFile(string path) {
		try
		{
			byte[] bytes = ReadFile(path);

			// The card size is only the starting size; LoadImage resizes the texture to the
			// decoded image's dimensions.
			Texture2D texture = new Texture2D(FEATURED_CARD_WIDTH, FEATURED_CARD_HEIGHT);
			texture.LoadImage(bytes);
			return texture;
		}
		catch (IsolatedStorageException e) {
			VRLog.w (TAG, "GET. Get native file isolated storage failed. " + e.Message + ", this image has not been downloaded before, maybe this is the first time using vr");
		}
		catch (FileLoadException e) {
			VRLog.w (TAG, "GET. Get native file load failed. " + e.Message);
		}
		catch (FileNotFoundException e) {
			VRLog.w (TAG, "GET. Get native file failed file not found. " + e.Message);
		}

		return null;
	}

	private byte[] ReadFile(string filePath) {
		using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
			fileStream.Seek(0, SeekOrigin.Begin);
			byte[] bytes = new byte[fileStream.Length];
			fileStream.Read(bytes, 0, bytes.Length);
			return bytes;
		}
	}

	private string PathForFile(string filename, string directory) {
		string path = Application.persistentDataPath;

		// This drops the last segment of persistentDataPath, so the folder sits in its parent:
		// "/data/app/files" becomes "/data/app/featured".
		path = path.Substring(0, path.LastIndexOf(SEPARATOR_STRING));
		path = Path.Combine(path, directory);

		// Both saving and loading create the folder if it is missing, so a load never fails just
		// because the folder is absent.
		if (!Directory.Exists(path)) {
			Directory.CreateDirectory(path);
		}
		return Path.Combine(path, filename);
	}

	private void SaveTexturesToFile(string url, Texture2D texture) {
		if (null == texture || string.IsNullOrEmpty(url)) {
			return;
		}

		VRLog.i(TAG, "SaveTexturesToFile url : " + url);
		string path = Application.persistentDataPath;
		// The url is combined as given, so any '/' in it becomes subfolders, and those folders
		// must already exist for WriteAllBytes to succeed.
		string filePath = Path.Combine(path, url);
		VRLog.i(TAG, "SaveTexturesToFile save path : " + filePath);

		byte[] bytes = texture.EncodeToPNG();
		File.WriteAllBytes(filePath, bytes);
	}

	private Texture2D LoadTexturesFromFile(string url) {
		if (null == url) {
			return null;
		}

		VRLog.i(TAG, "LoadTexturesFromFile load url : " + url);
		string path = Application.persistentDataPath;
		string filePath = Path.Combine(path, url);
		VRLog.i(TAG, "LoadTexturesFromFile load path : " + filePath);

		if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(filePath)) {
			return null;
		}

		if (File.Exists(filePath)) {
			byte[] bytes = File.ReadAllBytes(filePath);
			// The 4x4 size is a placeholder that LoadImage replaces; false turns off mipmaps.
			Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			texture.LoadImage(bytes);

			return texture;
		}

		return null;
	}

	/// <summary>
	/// Being static, this works without the scene instance. It writes directly under
	/// persistentDataPath, not to the "featured" folder, so GetTextureFromDictionary never finds
	/// these files.
	/// </summary>
	public static void StoreCacheSprite(string url, Texture2D texture) {
		if (null == texture || string.IsNullOrEmpty(url)) {
			return;
		}

		byte[] bytes = texture.EncodeToPNG();
		string filePath = Path.Combine(Application.persistentDataPath, url);
		File.WriteAllBytes(filePath, bytes);
	}

	/// <summary>
	/// This reads the same location StoreCacheSprite writes and returns null when the file does not
	/// exist.
	/// </summary>
	public static Texture2D GetCacheSprite(string url) {
		if (string.IsNullOrEmpty(url)) {
			return null;
		}

		string filePath = Path.Combine(Application.persistentDataPath, url);
		if (File.Exists(filePath)) {
			byte[] bytes = File.ReadAllBytes(filePath);
			Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			texture.LoadImage(bytes);

			return texture;
		}

		return null;
	}
}
