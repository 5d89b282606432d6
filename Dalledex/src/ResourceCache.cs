/*
 * Loads Unity asset bundles and keeps their objects in a pool looked up by case-insensitive name
 * and optional type name, next to a list of AssetInfo records holding each registered bundle's
 * load state. Request methods only append iterator tasks to an IteratorTaskRunner; nothing
 * progresses until Update is called, and IsDone mirrors the runner. A loader fetches a bundle
 * through WWW from the versioned download cache, StreamingAssets or a document URI, and normally
 * pools its main asset or all of its assets before unloading it. With Dependencies.Yes, bundles
 * stay open on a shared stack until a final task unloads them all, and the caller's callback then
 * gets one success flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceCache
{
    public enum LoadTypes
    {
        Main,
        All,
    }
    
    public enum Dependencies
    {
        No,
        Yes,
    }
    
    /// <summary>
    /// The name is stored lowercased, and lookups lowercase their query, so matching ignores case;
    /// Type keeps the exact runtime class for type filtering.
    /// </summary>
    public class AssetItem
    {
        public AssetItem(UnityEngine.Object data)
        {
            Data = data;
            Name = data.name.ToLower();
            Type = data.GetType();
        }
        
        public UnityEngine.Object Data { get; set; }
        public string Name { get; set; }
        public Type Type { get; set; }
    }
    
    /// <summary>
    /// _pool holds the loaded objects; _cached holds one AssetInfo per registered bundle name,
    /// which IsLoaded, IsLoadedAsset and Done_ read for state.
    /// </summary>
    private List<AssetItem> _pool = new List<AssetItem>();
    
    /// <summary>
    /// All load work is queued on this runner.
    /// </summary>
    private IteratorTaskRunner _runner = new IteratorTaskRunner();
    
    private List<GameData.AssetInfo> _cached = new List<GameData.AssetInfo>();

    public List<AssetItem> Items {
        get {
            return _pool;
        }
    }
    
    public bool IsEmpty {
        get {
            return _pool.Count <= 0;
        }
    }
    
    public bool IsDone {
        get {
            return _runner.IsFinished;
        }
    }
    
    public void Update()
    {
        // Must be called regularly, e.g. once per frame, or no queued load makes progress.
        _runner.Update();
    }
    
    public string DumpString {
        get {
            // Lists pooled assets as name(TypeName), then registered bundles with their versions
            // when there are any.
            string s = "--- assets\n";
            foreach (AssetItem item in _pool) {
                s += item.Name + "(" + item.Type.Name + ")\n";
            }
            if (_cached.Count > 0) {
                s += "--- asset bundle\n";
                foreach (GameData.AssetInfo info in _cached) {
                    s += info.Name + " " + info.Version + "\n";
                }
            }
            return s;
        }
    }

    public void Dump()
    {
        GameHelper.Log(DumpString);
    }
    
    public bool IsLoaded()
    {
        // With no registered bundles this reports false rather than true.
        if (_cached.Count <= 0) {
            return false;
        }
        foreach (GameData.AssetInfo info in _cached) {
            if (!IsLoadedAsset(info)) {
                return false;
            }
        }
        return true;
    }

    public void AddResource(UnityEngine.Object asset)
    {
        string name = asset.name.ToLower();
        // Deduplicates on lowercased name plus exact type, so "Hero" as a Texture2D and "hero" as
        // a GameObject are both kept, while a second "HERO" Texture2D is dropped.
        AssetItem d = _pool.Find(item => item.Name == name && item.Type == asset.GetType());
        if (d == null) {
            _pool.Add(new AssetItem(asset));
        }
    }

    public GameData.AssetInfo FindCachedAsset(string unity3d)
    {
        return FindCachedAsset_(unity3d);
    }
    
    public void CopyCachedAsset(GameData.AssetInfo info)
    {
        // Registers the caller's own record object, only if no record with that name exists; a
        // null record counts as cached and is ignored.
        if (IsCachedAsset(info)) {
            return;
        }
        _cached.Add(info);
    }
    
    private GameData.AssetInfo EntryCachedAsset_(GameData.AssetInfo info)
    {
        if (IsCachedAsset(info)) {
            return null;
        }
        // Unlike CopyCachedAsset, registers a clone with State reset to None, and returns null
        // when the name is already registered.
        GameData.AssetInfo result = info.Clone();
        result.State = GameData.AssetInfo.Status.None;
        _cached.Add(result);
        return result;
    }
    
    private GameData.AssetInfo FindCachedAsset_(string unity3d)
    {
        return _cached.Find(delegate(GameData.AssetInfo item) {
            // Exact, case-sensitive name comparison, unlike the pool lookups; the first match
            // wins.
            return item.Name == unity3d;
        });
    }
    
    public bool IsCachedAsset(string unity3d)
    {
        GameData.AssetInfo d = FindCachedAsset_(unity3d);
        return d != null;
    }

    public bool IsCachedAsset(GameData.AssetInfo info)
    {
        // Null reports true, so callers treat it as nothing to register.
        if (info == null) {
            return true;
        }
        return IsCachedAsset(info.Name);
    }

    public bool IsLoadedAsset(string unity3d)
    {
        GameData.AssetInfo d = FindCachedAsset_(unity3d);
        if (d == null) {
            return false;
        }
        // A registered bundle counts as not loaded until its record reports IsLoaded.
        return d.IsLoaded;
    }

    public bool IsLoadedAsset(GameData.AssetInfo info)
    {
        // Null reports loaded, which makes RequestAssetBundle skip null entries.
        if (info == null) {
            return true;
        }
        return IsLoadedAsset(info.Name);
    }
   
    public void ClearResources()
    {
        _pool.Clear();
        // Clears pooled objects and bundle records together, so afterwards every bundle counts as
        // unregistered.
        _cached.Clear();
    }

    public UnityEngine.Object GetResource(string name)
    {
        name = name.ToLower();
        // Matches on name only; when several types share the name, the first pooled one is
        // returned.
        AssetItem d = _pool.Find(item => item.Name == name);
        if (d == null) {
            return null;
        }
        return d.Data;
    }
    
    public UEObjects GetResources(string name)
    {
        name = name.ToLower();
        UEObjects result = new UEObjects();
        foreach (AssetItem item in _pool) {
            if (item.Name == name) {
                result.Add(item.Data);
            }
        }
        return result;
    }
    
    public UnityEngine.Object GetResource(string name, Type type)
    {
        // Compares Type.Name, the short class name, so the requested type must be the exact class
        // (a base class such as Object does not match) and namespaces are not compared.
        return GetResource(name, type.Name);
    }
    
    public T GetResource<T>(string name) where T : UnityEngine.Object
    {
        // The cast follows a Type.Name match, e.g. GetResource<Sprite>("TMB_a.png") returns the
        // pooled Sprite named tmb_a.png, or null.
        T result = (T)GetResource(name, typeof(T));
        
        return result;
    }
    
    public UnityEngine.Object GetResource(string name, string type)
    {
        name = name.ToLower();
        AssetItem d = _pool.Find(item => item.Name == name && item.Type.Name == type);
        if (d == null) {
            return null;
        }
        return d.Data;
    }

    public bool RequestAssetBundle(List<GameData.AssetInfo> assets, LoadTypes loadType, Dependencies depend, Action<bool> callback, bool safeMode = false)
    {
        // Builds the to-load list: loaded or null records are skipped and later duplicates by name
        // are dropped, e.g. [a, b, a] with b already loaded becomes [a].
        List<GameData.AssetInfo> unLoadedAssets = new List<GameData.AssetInfo>();
        
        // 重複を削除
        foreach (GameData.AssetInfo info in assets) {
            GameData.AssetInfo ii = info;
            if (IsLoadedAsset(ii)) {
                continue;
            }
            if (unLoadedAssets.Find(a => a.Name == ii.Name) != null) {
                continue;
            }
            unLoadedAssets.Add(ii);
        }

        if (!safeMode) {
            // 非同期読み込み
            Stack<WWW> dependStack = null;
            if (unLoadedAssets.Count > 0) {
                if (depend == Dependencies.Yes) {
                    dependStack = new Stack<WWW>();
                }
                int count = unLoadedAssets.Count;
                for (int i = 0; i < count; i++) {
                    if (IsLoadedAsset(unLoadedAssets[i])) {
                        continue;
                    }
                    // EntryCachedAsset_ registers a clone only for a new name; the lookup below
                    // then gets whichever record is registered, new or earlier (such as one left
                    // in Error), and resets it to None so it is loaded again.
                    EntryCachedAsset_(unLoadedAssets[i]);
                    GameData.AssetInfo info = FindCachedAsset_(unLoadedAssets[i].Name);
                    info.State = GameData.AssetInfo.Status.None;
                    // The loader updates that registered record, which Done_ later inspects.
                    _runner.Append(new IteratorTask(LoadAssetBundle_(info, loadType, dependStack)));
                }
            }
            // Done_ is appended even when nothing needs loading, so the callback still fires; it
            // waits until no registered record is Loading.
            _runner.Append(new IteratorTask(Done_(dependStack, callback)));
        } else {
            // 安全のためシーケンシャルに処理する
            IteratorTaskQueue queue = new IteratorTaskQueue("RequestAssetBundle");
            Stack<WWW> dependStack = null;
            if (unLoadedAssets.Count > 0) {
                if (depend == Dependencies.Yes) {
                    dependStack = new Stack<WWW>();
                }
                int count = unLoadedAssets.Count;
                for (int i = 0; i < count; i++) {
                    if (IsLoadedAsset(unLoadedAssets[i])) {
                        continue;
                    }
                    EntryCachedAsset_(unLoadedAssets[i]);
                    GameData.AssetInfo info = FindCachedAsset_(unLoadedAssets[i].Name);
                    info.State = GameData.AssetInfo.Status.None;
                    queue.Append(new IteratorTask(LoadAssetBundle_(info, loadType, dependStack)));
                }
            }
            queue.Append(new IteratorTask(Done_(dependStack, callback)));
            // Safe mode puts every load and Done_ into one IteratorTaskQueue that joins the runner
            // as a single entry, whereas the branch above appends each task to the runner
            // separately.
            _runner.Append(queue);
        }
        
        // True means at least one bundle was queued; false means all requested bundles were
        // already loaded, though the callback still runs through Done_.
        return unLoadedAssets.Count > 0;
    }
    
    public void RequestStreamingAssets(string unity3d, LoadTypes loadType, Action<bool> callback)
    {
        // Single-bundle form: with no stack the bundle is unloaded right after its assets are
        // pooled, and callback gets that bundle's result.
        IteratorTask task = new IteratorTask(LoadStreamingAssets_(unity3d, loadType, null, callback));
        _runner.Append(task);
    }
    
    public void RequestStreamingAssets(List<string> bundles, LoadTypes loadType, Dependencies depend, Action<bool> callback)
    {
        Stack<WWW> dependStack = null;
        if (depend == Dependencies.Yes) {
            dependStack = new Stack<WWW>();
        }
        IteratorTaskQueue queue = new IteratorTaskQueue("RequestStreamingAssets");
        bool failed = false;
        // Both lambdas share failed: mark records a failure without calling back, report calls
        // back once with the combined result, e.g. three bundles where the second fails and the
        // third succeeds report false.
        Action<bool> mark = ok => { if (!ok) { failed = true; } };
        Action<bool> report = ok => { if (callback != null) { callback(ok && !failed); } };
        int count = bundles.Count;
        for (int i = 0; i < count; i++) {
            string unity3d = bundles[i];
            // Without a stack the last load reports; with one, RemoveWWW_ reports after every
            // bundle is unloaded. An empty list with Dependencies.No queues nothing, so callback
            // is not called.
            if (i == count - 1 && dependStack == null) {
                queue.Append(new IteratorTask(LoadStreamingAssets_(unity3d, loadType, dependStack, report)));
            } else {
                queue.Append(new IteratorTask(LoadStreamingAssets_(unity3d, loadType, dependStack, mark)));
            }
        }
        if (dependStack != null) {
            // RemoveWWW_ passes true, so the result is just whether any load failed.
            queue.Append(new IteratorTask(RemoveWWW_(dependStack, report)));
        }
        _runner.Append(queue);
    }
    
    public void RequestStreamingAssets(string[] bundles, LoadTypes loadType, Dependencies depend, Action<bool> callback)
    {
        List<string> list = new List<string>();
        foreach (string bundle in bundles) {
            list.Add(bundle);
        }
        RequestStreamingAssets(list, loadType, depend, callback);
    }
    
    public void RequestDocumentAssets(string unity3d, LoadTypes loadType, Action<bool> callback)
    {
        IteratorTask task = new IteratorTask(LoadDocumentAssets_(unity3d, loadType, null, callback));
        _runner.Append(task);
    }
    
    public void RequestDocumentAssets(List<string> bundles, LoadTypes loadType, Dependencies depend, Action<bool> callback)
    {
        Stack<WWW> dependStack = null;
        if (depend == Dependencies.Yes) {
            dependStack = new Stack<WWW>();
        }
        // Same structure as the StreamingAssets form, but bundles are loaded from document URIs.
        IteratorTaskQueue queue = new IteratorTaskQueue("RequestDocumentAssets");
        bool failed = false;
        Action<bool> mark = ok => { if (!ok) { failed = true; } };
        Action<bool> report = ok => { if (callback != null) { callback(ok && !failed); } };
        int count = bundles.Count;
        for (int i = 0; i < count; i++) {
            string unity3d = bundles[i];
            if (i == count - 1 && dependStack == null) {
                queue.Append(new IteratorTask(LoadDocumentAssets_(unity3d, loadType, dependStack, report)));
            } else {
                queue.Append(new IteratorTask(LoadDocumentAssets_(unity3d, loadType, dependStack, mark)));
            }
        }
        if (dependStack != null) {
            queue.Append(new IteratorTask(RemoveWWW_(dependStack, report)));
        }
        _runner.Append(queue);
    }
    
    public void RequestDocumentAssets(string[] bundles, LoadTypes loadType, Dependencies depend, Action<bool> callback)
    {
        List<string> list = new List<string>();
        foreach (string bundle in bundles) {
            list.Add(bundle);
        }
        RequestDocumentAssets(list, loadType, depend, callback);
    }
    
    private IEnumerator LoadAssetBundle_(GameData.AssetInfo info, LoadTypes loadType, Stack<WWW> stack, Action<bool> callback = null)
    {
        // startTime is taken before the wait for Caching.ready, so that wait counts toward the
        // timeout.
        float startTime = Time.realtimeSinceStartup;
        // Marking Loading before the first yield lets Done_ see this record as in progress.
        info.State = GameData.AssetInfo.Status.Loading;
        while (!Caching.ready) {
            yield return null;
        }
        string path = Director.RelativeToAssetBundlePath(info.Path.ToLower());
        // LoadFromCacheOrDownload reuses a cached copy when the stored version matches
        // info.Version and downloads otherwise.
        WWW www = WWW.LoadFromCacheOrDownload(path, info.Version);
        while (!www.isDone) {
            float pastTime = Time.realtimeSinceStartup - startTime;
            // Past Director.TimeOutSeconds the request is abandoned: the record is set to Error,
            // callback gets false, and the WWW is disposed.
            if (pastTime >= Director.TimeOutSeconds) {
                info.State = GameData.AssetInfo.Status.Error;
                GameHelper.Error(path + " timed out\n");
                if (callback != null) {
                    callback(false);
                }
                www.Dispose();
                yield break;
            }
            yield return null;
        }
        if (www.error != null) {
            info.State = GameData.AssetInfo.Status.Error;
            GameHelper.Error(path + " error.\n" + www.error);
            if (callback != null) {
                callback(false);
            }
            www.Dispose();
            yield break;
        }
        // Only without a stack are assets copied into the pool and the bundle unloaded here; with
        // a stack the open WWW is pushed as is and Done_ unloads it later.
        if (stack == null) {
            if (loadType == LoadTypes.All) {
                UnityEngine.Object[] objects = www.assetBundle.LoadAll();
                foreach (UnityEngine.Object item in objects) {
                    AddResource(item);
                }
            } else {
                AddResource(www.assetBundle.mainAsset);
            }
            // Unload(false) frees the bundle but keeps the objects already loaded from it, so the
            // pooled references stay valid.
            www.assetBundle.Unload(false);
            www.Dispose();
        } else {
            stack.Push(www);
        }
        // Done is set in both branches once the download has succeeded.
        info.State = GameData.AssetInfo.Status.Done;
        float loadTime = Time.realtimeSinceStartup - startTime;
        GameHelper.Log("Resource load done..." + path + "\ntime " + loadTime);
        if (callback != null) {
            callback(true);
        }
    }
    
    private IEnumerator LoadStreamingAssets_(string unity3d, LoadTypes loadType, Stack<WWW> stack, Action<bool> callback = null)
    {
        while (!Caching.ready) {
            yield return null;
        }
        // The name is lowercased before being turned into a StreamingAssets URI; unlike
        // LoadAssetBundle_ there is no timeout here.
        string path = Director.RelativeToStreamingAssetsUri(unity3d.ToLower());
        GameHelper.Log("Resource load from..." + path);
        WWW www = new WWW(path);
        while (!www.isDone) {
            yield return null;
        }
        if (www.error != null) {
            GameHelper.Error(path + " error.\n" + www.error);
            if (callback != null) {
                callback(false);
            }
            yield break;
        }
        // Unlike LoadAssetBundle_, assets are pooled in both cases; the stack only decides whether
        // the bundle is unloaded now or later by RemoveWWW_.
        if (loadType == LoadTypes.All) {
            UnityEngine.Object[] objects = www.assetBundle.LoadAll();
            foreach (UnityEngine.Object item in objects) {
                AddResource(item);
            }
        } else {
            AddResource(www.assetBundle.mainAsset);
        }
        if (stack == null) {
            www.assetBundle.Unload(false);
            www.Dispose();
        } else {
            stack.Push(www);
        }
        
        if (callback != null) {
            callback(true);
        }
    }
    
    private IEnumerator LoadDocumentAssets_(string unity3d, LoadTypes laodType, Stack<WWW> stack, Action<bool> callback = null)
    {
        while (!Caching.ready) {
            yield return null;
        }
        // Same steps as LoadStreamingAssets_, with the name resolved against the document URI
        // base.
        string path = Director.RelativeToDocumentUri(unity3d.ToLower());
        GameHelper.Log("Resource load from..." + path);
        WWW www = new WWW(path);
        while (!www.isDone) {
            yield return null;
        }
        if (www.error != null) {
            GameHelper.Error(path + " error.\n" + www.error);
            if (callback != null) {
                callback(false);
            }
            yield break;
        }
        if (laodType == LoadTypes.All) {
            UnityEngine.Object[] objects = www.assetBundle.LoadAll();
            foreach (UnityEngine.Object item in objects) {
                AddResource(item);
            }
        } else {
            AddResource(www.assetBundle.mainAsset);
        }
        if (stack == null) {
            www.assetBundle.Unload(false);
            www.Dispose();
        } else {
            stack.Push(www);
        }
        if (callback != null) {
            callback(true);
        }
    }

    private IEnumerator RemoveWWW_(Stack<WWW> stack, Action<bool> callback = null)
    {
        // Pops in reverse load order, unloading each bundle while keeping its loaded objects.
        while (stack.Count > 0) {
            WWW www = stack.Pop();
            www.assetBundle.Unload(false);
            www.Dispose();
        }
        
        if (callback != null) {
            callback(true);
        }
        // The single yield makes this an iterator; the callback has already run by then.
        yield return null;
    }
    
    private IEnumerator Done_(Stack<WWW> stack, Action<bool> callback)
    {
        while (true) {
            // Yields first, so the check happens no earlier than the runner's next step, then
            // polls until no registered record is Loading, including records from other requests.
            yield return null;
            bool loopFlag = false;
            foreach (GameData.AssetInfo item in _cached) {
                if (item.IsLoading) {
                    loopFlag = true;
                }
            }
            if (!loopFlag) {
                break;
            }
        }
        // Bundles kept open for dependencies are closed only after every load has ended.
        if (stack != null) {
            while (stack.Count > 0) {
                WWW www = stack.Pop();
                www.assetBundle.Unload(false);
                www.Dispose();
            }
        }
        bool result = true;
        // Reports false if any registered record is in Error, even one from an earlier request
        // that was not part of this batch.
        foreach (GameData.AssetInfo item in _cached) {
            if (item.IsError) {
                result = false;
                break;
            }
        }
        if (callback != null) {
            callback(result);
        }
    }
}
