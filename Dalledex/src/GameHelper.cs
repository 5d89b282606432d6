/// <summary>
///  ゲーム中で使いたい便利メソッドを詰め込みます
/// </summary>
public class GameHelper
{
    /// ログ関連
    public static void Log(string message, UnityEngine.Object o)
    {
        // Every logging overload ends in one of the three methods gated by Debug.isDebugBuild, so
        // a non-development player build writes nothing, while the editor and development builds
        // write to Unity's console.
        if (UnityEngine.Debug.isDebugBuild) {
            // When a context object is given, its name is put in front, e.g. an object named
            // Player with message "hit" logs "[Player] hit"; with null the message is logged
            // unchanged.
            if (o != null) {
                UnityEngine.Debug.Log("[" + o.name + "] " + message);
            } else {
                UnityEngine.Debug.Log(message);
            }
        }
    }
    
    public static void LogWithColor(string message, string color)
    {
        // Wraps the message in Unity rich-text color tags, e.g. color "red" and message "ok" give
        // "<color=red>ok</color>"; output still passes through the debug-build gate in Log.
        Log("<color=" + color + ">" + message + "</color>");
    }
    
    public static void Log(string message)
    {
        Log(message, null);
    }
    
    public static void Log(object o)
    {
        Log(o.ToString());
    }
    
    public static void Error(string message, UnityEngine.Object o)
    {
        // Same debug-build gate and name prefix as Log, but written as an error entry.
        if (UnityEngine.Debug.isDebugBuild) {
            if (o != null) {
                UnityEngine.Debug.LogError("[" + o.name + "] " + message);
            } else {
                UnityEngine.Debug.LogError(message);
            }
        }
    }
    
    public static void Error(string message)
    {
        Error(message, null);
    }
    
    public static void Error(object o)
    {
        Error(o.ToString());
    }
    
    public static void Warning(string message, UnityEngine.Object o)
    {
        // Same debug-build gate and name prefix as Log, but written as a warning entry.
        if (UnityEngine.Debug.isDebugBuild) {
            if (o != null) {
                UnityEngine.Debug.LogWarning("[" + o.name + "] " + message);
            } else {
                UnityEngine.Debug.LogWarning(message);
            }
        }
    }
    
    public static void Warning(string message)
    {
        Warning(message, null);
    }
    
    public static void Warning(object o)
    {
        Warning(o.ToString());
    }
    
    /// <summary>
    /// Nothing in this class writes _defaultLayer, so DefaultLayer yields its initial value 0.
    /// </summary>
    private static int _defaultLayer;
    
    /// <summary>
    /// The other layer fields start at -1, meaning "not looked up yet"; each property resolves its
    /// layer by name on first access and caches it, but LayerMask.NameToLayer returns -1 for an
    /// undefined name, so for such a name the lookup is repeated on every access.
    /// </summary>
    private static int _fieldLayer = -1;
    
    private static int _partyLayer = -1;
    
    private static int _enemyLayer = -1;
    
    private static int _strayLayer = -1;
    
    private static int _stuffLayer = -1;

    private static int _goodsLayer = -1;
    
    private static int _uiLayer = -1;
    
    private static int _raycastLayer = -1;

    public static int DefaultLayer {
        get {
            return _defaultLayer;
        }
    }
    
    public static int FieldLayer {
        get {
            if (_fieldLayer < 0) {
                _fieldLayer = LayerNo("Field");
            }
            return _fieldLayer;
        }
    }
    
    public static int FieldLayerMask {
        get {
            // Each *LayerMask property turns its layer number into a single-bit mask, e.g. layer 8
            // gives 1 << 8 = 256.
            return 1 << FieldLayer;
        }
    }

    public static int PartyLayer {
        get {
            if (_partyLayer < 0) {
                _partyLayer = LayerNo("Party");
            }
            return _partyLayer;
        }
    }

    public static int PartyLayerMask {
        get {
            return 1 << PartyLayer;
        }
    }
    
    public static int EnemyLayer {
        get {
            if (_enemyLayer < 0) {
                _enemyLayer = LayerNo("Enemy");
            }
            return _enemyLayer;
        }
    }
    
    public static int EnemyLayerMask {
        get {
            return 1 << EnemyLayer;
        }
    }
    
    public static int StrayLayer {
        get {
            if (_strayLayer < 0) {
                _strayLayer = LayerNo("Stray");
            }
            return _strayLayer;
        }
    }
    
    public static int StrayLayerMask {
        get {
            return 1 << StrayLayer;
        }
    }

    public static int StuffLayer {
        get {
            if (_stuffLayer < 0) {
                _stuffLayer = LayerNo("Stuff");
            }
            return _stuffLayer;
        }
    }
    
    public static int StuffLayerMask {
        get {
            return 1 << StuffLayer;
        }
    }
    
    public static int GoodsLayer {
        get {
            if (_goodsLayer < 0) {
                _goodsLayer = LayerNo("Goods");
            }
            return _goodsLayer;
        }
    }
    
    public static int GoodsLayerMask {
        get {
            return 1 << GoodsLayer;
        }
    }

    // HUD専用のレイヤー番号を返す
    public static int UILayer {
        get {
            if (_uiLayer < 0) {
                _uiLayer = LayerNo("UI");
            }
            return _uiLayer;
        }
    }

    // HUD専用のレイヤーマスクを返す
    public static int UILayerMask {
        get {
            return 1 << UILayer;
        }
    }

    // レイキャスト専用のレイヤー番号を返す
    public static int RaycastLayer {
        get {
            if (_raycastLayer < 0) {
                _raycastLayer = LayerNo("Raycast");
            }
            return _raycastLayer;
        }
    }
    
    // レイキャスト専用のレイヤーマスクを返す
    public static int RaycastLayerMask {
        get {
            return 1 << RaycastLayer;
        }
    }

    /// <summary>
    ///   gameObjectオブジェクトとその子を再帰的にたどり、すべてのオブジェクトをobjectsに追加する
    /// </summary>
    public static void CollectGameObjects(GameObjects objects, UnityEngine.GameObject gameObject)
    {
        // A null root adds nothing, so CollectGameObjects(null) returns an empty list.
        if (gameObject == null) {
            return;
        }
        
        // The parent is added before recursing, so the list is in depth-first pre-order: the root
        // first, then each child followed by all of its own descendants.
        objects.Add(gameObject);
        // Enumerating a Transform yields only its direct children; the recursion reaches the
        // deeper levels.
        foreach (UnityEngine.Transform child in gameObject.transform) {
            CollectGameObjects(objects, child.gameObject);
        }
    }
    
    public static GameObjects CollectGameObjects(UnityEngine.GameObject gameObject)
    {
        // A new list is built on each call.
        GameObjects result = new GameObjects();
        CollectGameObjects(result, gameObject);
        return result;
    }
    
    /// <summary>
    /// 指定のgameObjectとその子すべてにタグを設定します
    /// tagが空文字"" または NULLまたは、指定しない場合 gameObjectに指定されているタグで置き換えます
    /// </summary>
    public static void SetTagToAllGameObjects(UnityEngine.GameObject gameObject, string tag="")
    {
        // Only the empty string triggers the fallback, which spreads the root's own tag, e.g. a
        // root tagged Enemy gives Enemy to every descendant.
        if (tag == string.Empty) {
            tag = gameObject.tag;
        }
        // The root is in the collected list, so it is assigned too.
        GameObjects objects = CollectGameObjects(gameObject);
        foreach (UnityEngine.GameObject go in objects) {
            go.tag = tag;
        }
    }

    /// <summary>
    /// 指定のgameObjectとその子すべてにレイヤーを設定します
    /// layerが0または、指定しない場合 gameObjectに指定されているレイヤーで置き換えます
    /// </summary>
    public static void SetLayerToAllGameObjects(UnityEngine.GameObject gameObject, int layer=0)
    {
        // Because 0 is the "not given" marker, an explicit 0 also copies the root's layer, e.g. a
        // root on layer 9 with layer=0 puts every descendant on layer 9.
        if (layer == 0) {
            layer = gameObject.layer;
        }
        GameObjects objects = CollectGameObjects(gameObject);
        foreach (UnityEngine.GameObject go in objects) {
            go.layer = layer;
        }
    }
    
    /// <summary>
    /// 指定のgameObjectとその子すべてにタグとレイヤーを設定します
    /// tag、layerが ""、NULL、0または、指定しない場合は最初に指定されているもので置き換えます
    /// </summary>
    public static void SetTagAndLayerToAllGameObjects(UnityEngine.GameObject gameObject, string tag=null, int layer=0)
    {
        // Unlike SetTagToAllGameObjects, null is also treated as "not given" here.
        if (tag == null || tag == string.Empty) {
            tag = gameObject.tag;
        }
        if (layer == 0) {
            layer = gameObject.layer;
        }
        GameObjects objects = CollectGameObjects(gameObject);
        foreach (UnityEngine.GameObject go in objects) {
            // Tag and layer are set in one pass over the same collected list.
            go.tag = tag;
            go.layer = layer;
        }
    }

    /// <summary>
    ///   goから親をたどってMonoBehaviourを継承したインスタンスを検索し返す
    /// </summary>
    public static UnityEngine.MonoBehaviour UpstreamBehaviour(UnityEngine.GameObject go)
    {
        // Walks from go itself up through each parent to the scene root; go's own components are
        // checked before any ancestor's, and null means no MonoBehaviour anywhere on that chain.
        for (UnityEngine.Transform t = go.transform; t != null; t = t.parent) {
            // GetComponent yields a single match even when a transform carries several
            // MonoBehaviours.
            UnityEngine.MonoBehaviour tr = t.GetComponent<UnityEngine.MonoBehaviour>();
            if (tr != null) {
                return tr;
            }
        }
        return null;
    }

    /// <summary>
    ///   指定したタイプのビヘイビアインスタンスを持っているオブジェクトを返す
    /// </summary>
    public static UnityEngine.GameObject UpstreamObjectWithBehaviourType(UnityEngine.GameObject go, System.Type type)
    {
        for (UnityEngine.Transform t = go.transform; t != null; t = t.parent) {
            foreach (UnityEngine.MonoBehaviour b in t.GetComponents<UnityEngine.MonoBehaviour>()) {
                // Compares exact runtime types, so a subclass of type does not match; null entries
                // in the component array are skipped.
                if (b != null && b.GetType() == type) {
                    // The owner of the matching behaviour may be go itself or any ancestor.
                    return b.gameObject;
                }
            }
        }
        return null;
    }

    public static int LayerNo(string layerName)
    {
        // NameToLayer returns -1 when no layer has that name.
        return UnityEngine.LayerMask.NameToLayer(layerName);
    }
    
    public static int LayerMask(string layerName)
    {
        // e.g. a layer at index 10 gives a mask of 1024.
        return 1 << LayerNo(layerName);
    }

    public static string GenerateItemIconName(string modelId, bool isNGUI=false)
    {
        // With isNGUI the id is returned unchanged; otherwise ".png" is appended, e.g. "sw01"
        // becomes "sw01.png".
        if (isNGUI) {
            return modelId;
        } else {
            return modelId + ".png";
        }
    }
    
    public static string GenerateMonsterIconName(string modelId, bool isNGUI=false)
    {
        if (isNGUI) {
            // Both forms carry the TMB_ prefix, e.g. "m12" gives "TMB_m12" with isNGUI and
            // "TMB_m12.png" without it.
            return "TMB_" + modelId;
        } else {
            return "TMB_" + modelId + ".png";
        }
    }
    
    public static UnityEngine.Sprite GetMonsterIcon(string modelId)
    {
        // Uses the .png form, since isNGUI defaults to false.
        string iconName = GenerateMonsterIconName(modelId);
        UnityEngine.Sprite result = Director.IconResource.GetResource<UnityEngine.Sprite>(iconName);
        // A missing sprite is logged as an error and null is passed back to the caller.
        if (result == null) {
            GameHelper.Error("Icon " + iconName + " not found.");
        }
        return result;
    }
    
    public static UnityEngine.GameObject GetMonsetrIconAtlas(string modelId)
    {
        UnityEngine.Sprite icon = GetMonsterIcon(modelId);
        if (icon == null) {
            return null;
        }
        // The atlas is looked up as a GameObject under the name of the texture the sprite belongs
        // to, so it must be registered under that texture's name.
        string atlasName = icon.texture.name;
        UnityEngine.GameObject result = Director.IconResource.GetResource<UnityEngine.GameObject>(atlasName);
        if (result == null) {
            GameHelper.Error("Icon atlas " + atlasName + " not found.");
        }
        return result;
    }
    
    public static UnityEngine.Sprite GetItemIcon(string modelId)
    {
        string iconName = GenerateItemIconName(modelId);
        UnityEngine.Sprite result = Director.IconResource.GetResource<UnityEngine.Sprite>(iconName);
        if (result == null) {
            GameHelper.Error("Icon " + iconName + " not found.");
        }
        return result;
    }
    
    public static UnityEngine.GameObject GetItemIconAtlas(string modelId)
    {
        // Same two-step lookup as the monster atlas: item sprite first, then the GameObject named
        // after its texture.
        UnityEngine.Sprite icon = GetItemIcon(modelId);
        if (icon == null) {
            return null;
        }
        string atlasName = icon.texture.name;
        UnityEngine.GameObject result = Director.IconResource.GetResource<UnityEngine.GameObject>(atlasName);
        if (result == null) {
            GameHelper.Error("Icon atlas " + atlasName + " not found.");
        }
        return result;
    }

    public static string GetRankIconName(int rankNo)
    {
        // Index 0 is a placeholder equal to rank 1, so rank numbers 1 to 26 index the array
        // directly; it has 27 entries, indices 0 to 26.
        string[] names = new string[] {
            "icon_rank_g",      // dummy
            "icon_rank_g",
            "icon_rank_g+",
            "icon_rank_g++",
            "icon_rank_f",
            "icon_rank_f+",
            "icon_rank_f++",
            "icon_rank_e",
            "icon_rank_e+",
            "icon_rank_e++",
            "icon_rank_d",
            "icon_rank_d+",
            "icon_rank_d++",
            "icon_rank_c",
            "icon_rank_c+",
            "icon_rank_c++",
            "icon_rank_b",
            "icon_rank_b+",
            "icon_rank_b++",
            "icon_rank_a",
            "icon_rank_a+",
            "icon_rank_a++",
            "icon_rank_s",
            "icon_rank_s+",
            "icon_rank_s++",
            "icon_rank_ss",
            "icon_rank_sss",
        };
        // Out-of-range ranks are logged and clamped: below 1 uses index 0 (the same icon as rank
        // 1), and 27 or more uses the last entry, icon_rank_sss; an in-range rank such as 4 gives
        // icon_rank_f.
        if (rankNo < 1) {
            Warning("Invalid party rank.");
            rankNo = 0;
        } else if (rankNo >= names.Length) {
            Warning("Invalid party rank.");
            rankNo = names.Length - 1;
        }
        return names[rankNo];
    }

    public static int GetRankNo(int totalHp, int totalAttack, int totalSkillLv)
    {
        System.Collections.Generic.List<Dalledex.Model.PartyRank> list = Director.GameData.PartyRankTable;
        // Score = ceil(hp + attack × (1 + skillLv / 20)), with float division so partial skill
        // bonuses count, e.g. hp 1000, attack 200, skillLv 10 gives 1000 + 200 × 1.5 = 1300.
        int total = UnityEngine.Mathf.CeilToInt(totalHp + (totalAttack * (1f + (totalSkillLv / 20f))));
        int rankNo = 0;
        // Counts rows from the start of the table while their Value is at or below the score,
        // stopping at the first larger Value; rows after that are never counted, and a score below
        // the first row gives rank 0.
        foreach (Dalledex.Model.PartyRank row in list) {
            if (total < row.Value) {
                break;
            }
            ++rankNo;
        }
        // Logs through Debug.Log directly, so this line is not gated by the debug-build check in
        // GameHelper.Log.
        UnityEngine.Debug.Log("PartyRank total " + total + " rank " + rankNo);
        return rankNo;
    }
}
