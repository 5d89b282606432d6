/*
 * Drives an orthographic battle camera once per LateUpdate. Callers pick a mode with an Apply*Mode
 * method, which stores a requested state plus the target, offset and easing weights. LateUpdate
 * sees the state change and saves the current frame, scale and timer into work fields. It then
 * calls one routine per mode, which derives a scale (a multiplier on the base half-height of 3.2),
 * eases the current scale and position toward the requested ones, keeps the view inside the wave
 * rect, writes the camera and transform, and records FrameBounds. Party and enemy boxes become the
 * left and right boxes that the swipe offset moves between.
 */
using UnityEngine;

namespace Dalledex.Battle
{
  /// <summary>
  /// Battle camera.
  /// </summary>
  public class BattleCamera : MonoBehaviour
  {
    #region Enum

    /// <summary>Camera状態</summary>
    public enum States {
      /// <summary>開幕設定</summary>
      PreOpen,
      /// <summary>開幕中</summary>
      Opening,
      /// <summary>閉幕設定</summary>
      PreClose,
      /// <summary>閉幕中</summary>
      Closing,
      /// <summary>指定キャラクタへカメラ移動</summary>
      Target,
      /// <summary>カーソル位置でキャラクタ移動</summary>
      Pull,
      /// <summary>カーソル位置でキャラクタ移動</summary>
      Push,
      /// <summary>Throw</summary>
      Throw,
      /// <summary>片側一列</summary>
      Scroll,
      /// <summary>味方中心に自動</summary>
      Auto,
      /// <summary>画面全体</summary>
      Whole,
      /// <summary>固定</summary>
      Fixed,
    }

    #endregion
    #region Serialize

    /// <summary>最大カメラ可動範囲</summary>
    [SerializeField]
    private Rect _waveRect = new Rect(-8.0f, -8.0f, 40.0f, 32.0f);
    
    /// <summary>
    /// Camera whose orthographicSize is written by Awake and by every mode routine except Fixed.
    /// </summary>
    [SerializeField]
    private UnityEngine.Camera _camera;
    /// <summary>
    /// Optional. When assigned, Awake takes the party offset and default scale from it; when null
    /// the field defaults (1.5, 1, 0) and 1.0 stay.
    /// </summary>
    [SerializeField]
    private BattleController _controller;

    #endregion
    #region Property & Field

    /// <summary>
    /// Gets or sets the wave rect.
    /// </summary>
    /// <value>The wave rect.</value>
    public Rect WaveRect {
      get { return _waveRect; }
      set { _waveRect = value; }
    }

    /// <summary>
    /// Gets the wave bounds.
    /// </summary>
    /// <value>The wave bounds.</value>
    public Bounds WaveBounds {
      // Converts the rect to a zero-depth Bounds. The default rect (-8,-8,40,32) gives centre
      // (12,8) and size (40,32).
      get { return new Bounds(_waveRect.center, _waveRect.size); }
    }

    /// <summary>オーソサイズによる縦幅</summary>
    public float OrthoHeight {
      // Half the visible height at scale 1. Every zoom value in this class is a multiplier on this
      // constant.
      get { return 3.2f; }
    }

    /// <summary>アスペクト比</summary>
    public float AspectRatio {
      // Read from the current screen size on every access, so widths follow resolution changes. A
      // zero Screen.height yields infinity, since this is float division.
      get { return (float)Screen.width / (float)Screen.height; }
    }

    /// <summary>オーソサイズによる横幅</summary>
    public float OrthoWidth {
      // Half the visible width at scale 1. For example, 16:9 gives 3.2 × 1.778 ≈ 5.69.
      get { return this.OrthoHeight * this.AspectRatio; }
    }

    /// <summary>味方カメラのオフセット</summary>
    private Vector3 _partyOffset = new Vector3(1.5f, 1.0f, 0.0f);
    
    /// <summary>味方カメラ枠</summary>
    public Bounds PartyBounds {
      get { return _partyBounds; }
      private set { _partyBounds = value; }
    }
    /// <summary>
    /// Set by Awake. Rebuilt each frame by the Pull, Push, Scroll, Auto and Whole routines around
    /// the target plus its scaled offset.
    /// </summary>
    private Bounds _partyBounds = new Bounds();

    /// <summary>敵カメラ枠</summary>
    public Bounds EnemyBounds {
      get { return _enemyBounds; }
      // Stores a box of screen aspect rather than the given size. The height is padded by 1.5 and
      // then forced to at least two default half-heights. Example at 16:9 with default scale 1:
      // size (4,2) becomes height 3. Since 4 ≤ 3 × 1.778, the wide branch raises height to 3.2 and
      // width to 5.69. The minimum then lifts height to 6.4, and width becomes 11.38. The centre
      // is kept.
      set {
        float ortho_height = OrthoHeight * _defaultScale;
        float aspect_ratio = AspectRatio;
        Vector3 center = value.center;
        Vector3 size = value.size;

        size.y *= 1.5f;

        // Chooses which side drives the size. A box narrower than the screen aspect is sized from
        // its height, and a wider one from its width.
        if (size.x <= (size.y * aspect_ratio)) {
          // 横長
          if (size.y < ortho_height) {
            size.y = ortho_height;
          }
          size.x = size.y * aspect_ratio;
        } else {
          // 縦長
          size.y = size.x / aspect_ratio;
        }
        // 画面内に2体以上確実に収める
        if (size.y < (ortho_height * 2.0f)) {
          size.y = ortho_height * 2.0f;
        }
        // Recomputes the width after any height bump, so the stored box always matches the screen
        // aspect.
        size.x = size.y * aspect_ratio;

        _enemyBounds = new Bounds(center, size);
      }
    }
    private Bounds _enemyBounds = new Bounds();

    /// <summary>掃除カメラ枠</summary>
    public Bounds GoodsBounds {
      get { return _goodsBounds; }
      set { _goodsBounds = value; }
    }
    private Bounds _goodsBounds = new Bounds();

    /// <summary>カメラ枠</summary>
    public Bounds FrameBounds {
      get { return _frameBounds; }
    }
    /// <summary>
    /// The rectangle visible after the last mode update, without shake. SwipeMin, SwipeMax and
    /// IsPlayerVisible read it, so those values lag one frame behind the camera.
    /// </summary>
    private Bounds _frameBounds = new Bounds();

    /// <summary>左の枠</summary>
    public Bounds LBounds {
      // Returns whichever of the party and enemy boxes has the smaller centre x. On equal x,
      // LBounds returns party and RBounds returns enemy, so the two never return the same box.
      get {
        float px = _partyBounds.center.x;
        float ex = _enemyBounds.center.x;
        return (px <= ex) ? _partyBounds : _enemyBounds;
      }
    }

    /// <summary>右の枠</summary>
    public Bounds RBounds {
      get {
        float px = _partyBounds.center.x;
        float ex = _enemyBounds.center.x;
        return (px > ex) ? _partyBounds : _enemyBounds;
      }
    }

    /// <summary>スロー枠</summary>
    private Bounds ThrowBounds {
      // Centres a box on the target plus its scaled offset. Its width reaches the wave rect's
      // right edge on both sides, and its height is the wave rect height. The locals y and z hold
      // the centre's x and y. Example: xmax 32, centre x 20 gives x = 8, width 24, spanning 8 to
      // 32.
      get {
        Vector3 center = _targetObject.transform.position +
          _targetOffset * _currentScale;
        float xmax = _waveRect.max.x;
        float x = center.x - (xmax - center.x);
        float y = center.x;
        float z = center.y;
        Vector2 size = _waveRect.size;
        size.x = xmax - x;
        return new Bounds(new Vector3(y, z, 0.0f), size);
      }
    }

    /// <summary>スロー時スケール</summary>
    private float ThrowScale {
      // The zoom at which the view covers ThrowBounds in both directions. Example: size (24,32) at
      // 16:9 gives rateX = 24/11.38 ≈ 2.11 and rateY = 32/6.4 = 5, so the result is 5.
      get {
        Bounds bounds = ThrowBounds;

        float rateX = bounds.size.x / (this.OrthoWidth * 2.0f);
        float rateY = bounds.size.y / (this.OrthoHeight * 2.0f);
        return Mathf.Max(rateX, rateY);
      }
    }

    /// <summary>
    /// Gets or sets the player object.
    /// </summary>
    /// <value>The player object.</value>
    public GameObject PlayerObject {
      get { return _playerObject; }
      // Also retargets, so assigning the player makes it the followed object until a mode changes
      // TargetObject.
      set {
        _playerObject = value;
        _targetObject = value;
      }
    }
    /// <summary>
    /// While this is null, LateUpdate runs only PreOpen and Opening. Every other routine reads the
    /// target's transform.
    /// </summary>
    private GameObject _playerObject;

    /// <summary>
    /// Gets or sets the target object.
    /// </summary>
    /// <value>The target object.</value>
    public GameObject TargetObject {
      get { return _targetObject; }
      set { _targetObject = value; }
    }
    private GameObject _targetObject;

    /// <summary>ターゲットオブジェクトのオフセット</summary>
    public Vector3 TargetOffset {
      get { return _targetOffset; }
      private set { _targetOffset = value; }
    }
    private Vector3 _targetOffset = Vector3.zero;

    /// <summary>カメラ縮小率の最大値</summary>
    public float MaxScale {
      // The zoom at which the view spans the whole wave rect in both directions; the larger of the
      // two ratios wins. With the default 40×32 rect at 16:9, 32/6.4 = 5 and 40/11.38 ≈ 3.51, so
      // the result is 5.
      get {
        float rateX = _waveRect.height / (this.OrthoHeight * 2.0f);
        float rateY = _waveRect.width / (this.OrthoWidth * 2.0f);
        return Mathf.Max(rateY, rateX);
      }
    }

    /// <summary>カメラ縮小率の最小値</summary>
    public float MinScale {
      get { return _defaultScale; }
    }
    private float _defaultScale = 1.0f;

    /// <summary>現在のカメラ縮小率</summary>
    public float CurrentScale {
      get { return _currentScale; }
    }
    private float _currentScale = 1.0f;

    /// <summary>要望のカメラ縮小率</summary>
    public float RequestScale {
      get { return _requestScale; }
      // Clamps to [MinScale, MaxScale]. The max check runs last, so if MaxScale is below MinScale
      // the result is MaxScale. Awake and WholeMode_ write the field directly and skip this clamp.
      private set {
        float min = this.MinScale;
        float max = this.MaxScale;

        if (value < min) {
          value = min;
        }

        if (value > max) {
          value = max;
        }

        _requestScale = value;
      }
    }
    private float _requestScale = 1.0f;

    /// <summary>スワイプオフセット</summary>
    public Vector3 SwipeOffset {
      get { return _swipeOffset; }
      // Clamps only x into [SwipeMin, SwipeMax], which keeps the current frame's half-width inside
      // the wave rect; y and z pass through. If the frame is wider than the rect, SwipeMin exceeds
      // SwipeMax and x ends at SwipeMax.
      set {
        float min = this.SwipeMin;
        float max = this.SwipeMax;

        if (value.x < min) {
          value.x = min;
        }

        if (value.x > max) {
          value.x = max;
        }

        _swipeOffset = value;
      }
    }
    private Vector3 _swipeOffset = Vector3.zero;

    /// <summary>スワイプ開始枠</summary>
    public Bounds SwipeSrc {
      get { return LBounds; }
    }

    /// <summary>スワイプ終了枠</summary>
    public Bounds SwipeDst {
      get { return RBounds; }
    }

    /// <summary>スワイプ時における f(t) の t 値</summary>
    public float SwipeT {
      // The fraction of the way the swipe x lies from the left box centre to the right box centre,
      // clamped to 0..1. Example: centres 1.5 and 11.5 with offset 6.5 give 0.5. The right centre
      // is never left of the left one, so the guard only covers equal centres.
      get {
        Bounds src = this.SwipeSrc;
        Bounds dst = this.SwipeDst;

        if (Mathf.Abs(dst.center.x - src.center.x) <= float.Epsilon) {
          // 同じ座標の場合は 0.0f とする
          return 0.0f;
        }

        return Mathf.Clamp01(
          (_swipeOffset.x - src.center.x) /
            (dst.center.x - src.center.x)
        );
      }

      // The inverse of the getter: it places x linearly between the box centres, then passes
      // through the SwipeOffset clamp. Reading SwipeT back can therefore return less than the
      // value written.
      set {
        Vector3 offset = this.SwipeOffset;
        Bounds bs_src = this.SwipeSrc;
        Bounds bs_dst = this.SwipeDst;

        value = Mathf.Clamp01(value);

        offset.x = bs_src.center.x + (bs_dst.center.x - bs_src.center.x) * value;
        this.SwipeOffset = offset;
      }
    }

    /// <summary>スワイプ最小値</summary>
    public float SwipeMin {
      // Uses the current frame's half-width, so the swipe range narrows as the camera zooms out.
      get { return _waveRect.xMin + _frameBounds.extents.x; }
    }

    /// <summary>スワイプ最大値</summary>
    public float SwipeMax {
      get { return _waveRect.xMax - _frameBounds.extents.x; }
    }

    /// <summary>主人公が視野内にいる</summary>
    public bool IsPlayerVisible {
      // Compares only the frame's left edge with the player's x. The right, top and bottom edges
      // are not checked.
      get {
        Bounds fb = this.FrameBounds;
        GameObject go = _playerObject;

        return fb.min.x < go.transform.position.x;
      }
    }

    /// <summary>味方側にいる</summary>
    public bool IsPartySide {
      get { return _isPartySide; }
    }
    /// <summary>
    /// Toggled by SwitchToParty, SwitchToEnemy and SwitchSide. Adsorption uses it to choose which
    /// box the swipe is pulled toward.
    /// </summary>
    private bool _isPartySide = true;

    /// <summary>敵側にいる</summary>
    public bool IsEnemySide {
      get { return !_isPartySide; }
    }

    /// <summary>ピンチ具合</summary>
    public float PinchScale {
      get { return _pinchScale; }
      set { _pinchScale = value; }
    }
    /// <summary>
    /// Interpolates zoom from the default scale (0) to MaxScale (1) in Target, Push, Throw, Scroll,
    /// Auto and Whole. Pull uses it relative to ThrowScale instead. No clamp is applied here.
    /// </summary>
    private float _pinchScale;

    /// <summary>矢印の伸び具合 場外ダメージとかに</summary>
    public float ArrowScale {
      get { return _arrowScale; }
      set { _arrowScale = value; }
    }
    /// <summary>
    /// Read only by the Pull routine, where it moves the effective pinch from its current value
    /// toward 1.
    /// </summary>
    private float _arrowScale;

    /// <summary>揺れのオフセット</summary>
    public Vector3 ShakeOffset {
      get { return _shakeOffset; }
      set { _shakeOffset = value; }
    }
    /// <summary>
    /// Added to the transform position after dividing by the current scale. LateUpdate clears it
    /// after each dispatched update, so it must be set again every frame.
    /// </summary>
    private Vector3 _shakeOffset = Vector3.zero;

    /// <summary>Pinch状態を無視する</summary>
    public bool IgnorePinch {
      get { return _ignorePinch; }
      set { _ignorePinch = value; }
    }
    /// <summary>
    /// When true, routines that read it treat pinch as 0, so zoom stays at the default scale. The
    /// Pull routine does not read it.
    /// </summary>
    private bool _ignorePinch = false;

    /// <summary>該当モードを終了するまでの時間加重値</summary>
    public float TimeWeight {
      get { return _timeWeight; }
      set { _timeWeight = value; }
    }
    /// <summary>
    /// Multiplies Director.DeltaTime when advancing _workTimer toward 1. The timer finishes after
    /// 1/TimeWeight of accumulated delta, for example 1.5 with 2/3 and 0.25 with 4.
    /// </summary>
    private float _timeWeight = 1.0f;

    /// <summary>ズーム値への補間加重値</summary>
    public float ZoomWeight {
      get { return _zoomWeight; }
      set { _zoomWeight = value; }
    }
    /// <summary>
    /// Fraction of the remaining scale gap closed per update; 0.1 closes 10% each frame. It is not
    /// scaled by delta time, so the easing speed follows the frame rate.
    /// </summary>
    private float _zoomWeight = 0.1f;

    /// <summary>ターゲットオブジェクトへの移動補間加重値</summary>
    public float MoveWeight {
      get { return _moveWeight; }
      set { _moveWeight = value; }
    }
    /// <summary>
    /// Fraction of the remaining position gap closed per update. Like ZoomWeight, it is applied per
    /// frame rather than per unit of time.
    /// </summary>
    private float _moveWeight = 0.1f;

    #endregion
    #region Method & Function
    
    #region MonoBehaviour

    /// <summary>
    /// Raises the awake event.
    /// </summary>
    private void Awake()
    {
      // Sets the base size before any mode runs, so the first rendered frame is at scale 1 even if
      // no routine runs.
      _camera.orthographicSize = this.OrthoHeight;

      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;

      if (_controller != null) {
        _partyOffset = _controller.PartyCameraOffset;
        _defaultScale = _controller.PartyCameraScale;
      }

      // 味方中心
      this.PartyBounds = new Bounds(
        _partyOffset,
        new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f)
      );

      // Starts the requested and current scale equal, so the first frame has no zoom animation.
      // The direct field write skips the RequestScale clamp.
      _requestScale = _defaultScale;
      _currentScale = _requestScale;

      // The target is cleared even when a PlayerObject was assigned before Awake. The camera then
      // waits for PlayerObject or an Apply call to set it.
      _targetObject = null;
      _targetOffset = _partyOffset;
      // Seeds the swipe at the party offset. Scroll mode overwrites this on entry.
      _swipeOffset = _partyOffset;

      // カメラ位置は味方中心からはじめる
      this.SwitchToParty();
    }

    /// <summary>
    /// Raises the late update event.
    /// </summary>
    private void LateUpdate()
    {
      // A new request takes effect only here. The current frame, scale and a zeroed timer and
      // phase are saved for routines that blend from where the camera was. Requesting the state
      // already running does not restart its timer.
      if (_currentState != _requestState) {
        _workBounds = _frameBounds;
        _workPhase = 0;
        _workCount = 0;
        _workScale = _currentScale;
        _workTimer = 0;
        _currentState = _requestState;
      }
      // The opening states use fixed positions and no target, so they run before the player
      // exists.
      if (_currentState == States.PreOpen) {
        PreOpenMode_();
        return;
      }
      if (_currentState == States.Opening) {
        OpeningMode_();
        return;
      }
      if (_playerObject == null) {
        return;
      }
      if (_currentState == States.PreClose) {
        PreCloseMode_();
      } else if (_currentState == States.Closing) {
        ClosingMode_();
      } else if (_currentState == States.Target) {
        TargetMode_();
      } else if (_currentState == States.Pull) {
        PullMode_();
      } else if (_currentState == States.Push) {
        PushMode_();
      } else if (_currentState == States.Throw) {
        ThrowMode_();
      } else if (_currentState == States.Scroll) {
        ScrollMode_();
      } else if (_currentState == States.Auto) {
        AutoMode_();
      } else if (_currentState == States.Whole) {
        WholeMode_();
      } else if (_currentState == States.Fixed) {
        FixedMode_();
      } else {
        // Reached only for a States value outside the named members.
        GameHelper.Error("Invalid camera status.");
      }
      // Notifies queued objects after the camera has moved this frame, then clears the queue so
      // each registration fires once. Objects without an OnCameraFixed method are allowed.
      foreach (GameObject go in _onCameraFixed) {
        go.SendMessage("OnCameraFixed", SendMessageOptions.DontRequireReceiver);
      }
      _onCameraFixed.Clear();
      // Not reached on the early returns above, so shake set during PreOpen, Opening or without a
      // player stays until a later dispatched frame.
      _shakeOffset = Vector3.zero;
    }

    #endregion
    #region State Mode

    /// <summary>
    /// Applies the pre open mode.
    /// </summary>
    public void ApplyPreOpenMode()
    {
      // Like every Apply method, this only records the request; the state switch happens in the
      // next LateUpdate. The PreOpen routine ignores all the weights set here.
      _requestState = States.PreOpen;
      this.TargetObject = _playerObject;
      this.TargetOffset = _partyOffset;
      this.IgnorePinch = true;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 1.0f;
      this.MoveWeight = 1.0f;
    }

    /// <summary>
    /// Applies the opening mode.
    /// </summary>
    public void ApplyOpeningMode()
    {
      _requestState = States.Opening;
      this.TargetObject = _playerObject;
      this.TargetOffset = _partyOffset;
      this.IgnorePinch = true;
      // The timer reaches 1 after 1.5 units of accumulated delta.
      this.TimeWeight = 2.0f/3.0f;
      this.ZoomWeight = 1.0f;
      this.MoveWeight = 1.0f;
    }

    /// <summary>
    /// Applies the pre close mode.
    /// </summary>
    public void ApplyPreCloseMode()
    {
      _requestState = States.PreClose;
      this.TargetObject = _playerObject;
      this.TargetOffset = _partyOffset;
      this.IgnorePinch = true;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 1.0f;
      this.MoveWeight = 1.0f;
    }

    /// <summary>
    /// Applies the closing mode.
    /// </summary>
    public void ApplyClosingMode()
    {
      _requestState = States.Closing;
      this.TargetObject = _playerObject;
      this.TargetOffset = _partyOffset;
      this.IgnorePinch = true;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 1.0f;
      this.MoveWeight = 1.0f;
    }

    /// <summary>
    /// Applies the target mode.
    /// </summary>
    public void ApplyTargetMode(GameObject targetObject, Vector3 targetOffset)
    {
      _requestState = States.Target;
      this.TargetObject = targetObject;
      this.TargetOffset = targetOffset;
      this.IgnorePinch = true;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 0.25f;
      this.MoveWeight = 0.25f;
    }

    /// <summary>
    /// Applies the pull mode.
    /// </summary>
    /// <param name="arrowScale">矢印の伸び具合 場外矢印の強さ</param>
    public void ApplyPullMode(float arrowScale = 0.0f)
    {
      _requestState = States.Pull;
      this.TargetObject = _playerObject;
      // Chooses the offset so that target + offset × scale equals the current position, so the
      // camera does not jump on entry. Example: camera (5,2), player (3,1), scale 2 gives offset
      // (1,0.5), and 3 + 1×2 = 5.
      this.TargetOffset = (_currentPosition - _playerObject.transform.position) / _currentScale;
      this.ArrowScale = arrowScale;
      this.IgnorePinch = false;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 0.25f;
      this.MoveWeight = 1.0f;
    }

    /// <summary>
    /// Applies the push mode.
    /// </summary>
    public void ApplyPushMode()
    {
      // Keeps the previous mode's TargetOffset. The TimeWeight of 4 finishes the blend after 0.25
      // units of delta.
      _requestState = States.Push;
      this.TargetObject = _playerObject;
      this.IgnorePinch = false;
      this.TimeWeight = 4.0f;
      this.ZoomWeight = 1.0f;
      this.MoveWeight = 1.0f;
    }

    /// <summary>
    /// Applies the throw mode.
    /// </summary>
    public void ApplyThrowMode(GameObject targetObject, Vector3 targetOffset)
    {
      _requestState = States.Throw;
      this.TargetObject = targetObject;
      this.TargetOffset = targetOffset;
      this.IgnorePinch = true;
      // The slow timer of 1/4 also drives the position blend in ThrowMode_, so the camera settles
      // over four units of delta.
      this.TimeWeight = 1.0f/4.0f;
      this.ZoomWeight = 0.2f;
      this.MoveWeight = 0.2f;
    }

    /// <summary>
    /// Applies the scroll mode.
    /// </summary>
    public void ApplyScrollMode()
    {
      _requestState = States.Scroll;
      this.TargetObject = _playerObject;
      this.TargetOffset = _partyOffset;
      this.IgnorePinch = false;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 0.1f;
      this.MoveWeight = 0.25f;
    }

    /// <summary>
    /// Applies the auto mode.
    /// </summary>
    public void ApplyAutoMode()
    {
      _requestState = States.Auto;
      this.TargetObject = _playerObject;
      this.TargetOffset = _partyOffset;
      this.IgnorePinch = true;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 0.1f;
      this.MoveWeight = 0.1f;
    }

    /// <summary>
    /// Applies the whole mode.
    /// </summary>
    public void ApplyWholeMode()
    {
      _requestState = States.Whole;
      this.TargetObject = _playerObject;
      this.TargetOffset = _partyOffset;
      this.IgnorePinch = false;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 0.1f;
      this.MoveWeight = 0.1f;
    }

    /// <summary>
    /// Applies the fixed mode.
    /// </summary>
    public void ApplyFixedMode()
    {
      // Leaves the target and offset untouched. The Fixed routine does nothing, so the camera
      // holds its last transform and frame.
      _requestState = States.Fixed;
      this.IgnorePinch = true;
      this.TimeWeight = 1.0f;
      this.ZoomWeight = 0.1f;
      this.MoveWeight = 0.1f;
    }

    /// <summary>
    /// Switchs to party.
    /// </summary>
    public void SwitchToParty()
    {
      _isPartySide = true;
    }

    /// <summary>
    /// Switchs to enemy.
    /// </summary>
    public void SwitchToEnemy()
    {
      _isPartySide = false;
    }

    /// <summary>
    /// Switchs the side.
    /// </summary>
    public void SwitchSide()
    {
      // Uses hysteresis between the box centres. With left 0 and right 10, party switches to enemy
      // past x 4 and enemy switches back below x 6, so swipes between 4 and 6 do not flip the
      // side.
      Bounds lb = this.LBounds;
      Bounds rb = this.RBounds;

      if (_isPartySide) {
        // 味方枠にいる場合
        float th = lb.center.x + (rb.center.x - lb.center.x) * 0.4f;

        // 閾値より右にスワイプされたら敵枠に切り替える
        if (_swipeOffset.x > th) {
          SwitchToEnemy();
        }
      } else {
        // 敵枠にいる場合
        float th = lb.center.x + (rb.center.x - lb.center.x) * 0.6f;

        // 閾値より左にスワイプされたら味方枠に切り替える
        if (_swipeOffset.x < th) {
          SwitchToParty();
        }
      }
    }

    /// <summary>吸い寄せ動作</summary>
    public void Adsorption()
    {
      // Pulls the swipe x 5% of the remaining distance toward the current side's box per call; 10
      // toward 0 goes 9.5, then 9.025. It writes the field directly, so the SwipeMin/SwipeMax
      // clamp is not applied.
      Bounds lb = this.LBounds;
      Bounds rb = this.RBounds;

      if (_isPartySide) {
        // 味方枠にいる場合
        _swipeOffset.x += (lb.center.x - _swipeOffset.x) * 0.05f;
      } else {
        // 敵枠にいる場合
        _swipeOffset.x += (rb.center.x - _swipeOffset.x) * 0.05f;
      }
    }

    #endregion
    #region Move Mode

    /// <summary>
    /// Pres the open mode.
    /// </summary>
    private void PreOpenMode_()
    {
      // Jumps with no easing to a fixed wide view. The scale is 12 / 3.2 = 3.75, so the hardcoded
      // orthographic size 12 equals OrthoHeight × scale, and the frame matches what the camera
      // shows.
      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;

      float scale = 12.0f / ortho_height;

      _currentPosition = new Vector3(10.0f, 5.6f); // Hardcode
      _currentScale = scale;
      ortho_height *= scale;
      ortho_width *= scale;

      _camera.orthographicSize = 12.0f; // Hardcode
      this.transform.position = _currentPosition;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Openings the mode.
    /// </summary>
    private void OpeningMode_()
    {
      // Blends the orthographic height from 12 down to 3.2 and converts it to a scale of 3.75 to
      // 1. Position moves from the frame saved on entry, normally (10,5.6) from PreOpen, to
      // (10,1). At t = 0.5: height 7.6, scale 2.375, y 3.3. The controller's default scale is not
      // used.
      _workTimer = Mathf.Clamp01(_workTimer + Director.DeltaTime * _timeWeight);

      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;

      float scale = Mathf.Lerp(12.0f, ortho_height, _workTimer) / ortho_height;

      _currentPosition = Vector3.Lerp(_workBounds.center, new Vector3(10.0f, 1.0f, 0.0f), _workTimer); // Hardcode
      _currentScale = scale;
      ortho_height *= scale;
      ortho_width *= scale;

      _camera.orthographicSize = ortho_height;
      this.transform.position = _currentPosition;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Preds the close mode.
    /// </summary>
    private void PreCloseMode_()
    {
      _workTimer = Mathf.Clamp01(_workTimer + Director.DeltaTime * _timeWeight);

      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;

      // Blends from the scale saved on entry toward 3.75. The timer is multiplied by ZoomWeight,
      // which ApplyPreCloseMode sets to 1, so the zoom then matches the Closing routine.
      float scale = Mathf.Lerp(_workScale, 12.0f / ortho_height, _workTimer * _zoomWeight);

      _currentPosition = Vector3.Lerp(_workBounds.center, new Vector3(10.0f, 5.6f, 0.0f), _workTimer); // Hardcode
      _currentScale = scale;
      ortho_height *= scale;
      ortho_width *= scale;

      _camera.orthographicSize = ortho_height;
      this.transform.position = _currentPosition;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Closings the mode.
    /// </summary>
    private void ClosingMode_()
    {
      _workTimer = Mathf.Clamp01(_workTimer + Director.DeltaTime * _timeWeight);

      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;

      // Same end view as PreClose. The timer alone drives both the zoom and the move.
      float scale = Mathf.Lerp(_workScale, 12.0f / ortho_height, _workTimer);

      _currentPosition = Vector3.Lerp(_workBounds.center, new Vector3(10.0f, 5.6f, 0.0f), _workTimer); // Hardcode
      _currentScale = scale;
      ortho_height *= scale;
      ortho_width *= scale;

      _camera.orthographicSize = ortho_height;
      this.transform.position = _currentPosition;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Targets the mode.
    /// </summary>
    private void TargetMode_()
    {
      // Zoom target: with default 1, MaxScale 5 and pinch 0.5, zoom_scale is 1 + 4×0.5 = 3.
      // ApplyTargetMode sets IgnorePinch, so zoom_scale normally stays at the default.
      _workTimer = Mathf.Clamp01(_workTimer + Director.DeltaTime * _timeWeight);

      float scale = _ignorePinch ? 0.0f : _pinchScale;
      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;
      float zoom_scale = _defaultScale + (this.MaxScale - _defaultScale) * scale;

      Bounds bounds = new Bounds(
        _targetObject.transform.position + _targetOffset * _currentScale,
        new Vector3(ortho_width * zoom_scale * 2.0f, ortho_height * zoom_scale * 2.0f, 0.0f)
      );

      // The half-height blends from the frame saved on entry to the target box over the timer.
      // RequestScale clamps it, and the current scale then eases toward it, giving two layers of
      // smoothing.
      float t = _workTimer;
      float y = Mathf.Lerp(_workBounds.extents.y, bounds.extents.y, t);

      this.RequestScale = y / ortho_height;

      _currentScale = Mathf.Lerp(_currentScale, _requestScale, _zoomWeight);
      ortho_height *= _currentScale;
      ortho_width *= _currentScale;

      _camera.orthographicSize = ortho_height;
      // Uses the scale just updated, so the offset stretches with the zoom.
      _requestPosition = _targetObject.transform.position + _targetOffset * _currentScale;

      Vector3 c0 = _currentPosition;
      Vector3 c1 = _requestPosition;
      _currentPosition = Vector3.Lerp(c0, c1, _moveWeight);

      // 端に寄った場合視野が広がらないように補正
      if ((_currentPosition.x + ortho_width) > _waveRect.xMax) {
        _currentPosition.x = _waveRect.xMax - ortho_width;
      }

      if ((_currentPosition.x - ortho_width) < _waveRect.xMin) {
        _currentPosition.x = _waveRect.xMin + ortho_width;
      }

      if ((_currentPosition.y + ortho_height) > _waveRect.yMax) {
        _currentPosition.y = _waveRect.yMax - ortho_height;
      }

      if ((_currentPosition.y - ortho_height) < _waveRect.yMin) {
        _currentPosition.y = _waveRect.yMin + ortho_height;
      }

      // Shake is divided by the scale, so its world offset shrinks as the camera zooms out.
      // _frameBounds excludes shake.
      this.transform.position = _currentPosition + _shakeOffset / _currentScale;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Pulls the mode.
    /// </summary>
    private void PullMode_()
    {
      // The arrow scale moves the pinch toward 1: pinch 0.2 with arrow 0.5 gives 0.6. The zoom
      // range runs from the default scale to ThrowScale rather than MaxScale.
      float scale = _pinchScale + (1.0f - _pinchScale) * _arrowScale;
      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;
      float zoom_scale = _defaultScale + (this.ThrowScale - _defaultScale) * scale;

      this.PartyBounds = new Bounds(
        _targetObject.transform.position + _targetOffset * _currentScale,
        new Vector3(ortho_width * zoom_scale * 2.0f, ortho_height * zoom_scale * 2.0f, 0.0f)
      );

      // Since the party box half-height is OrthoHeight × zoom_scale, scaleMin is max(zoom_scale,
      // MinScale). _requestScale is not updated in Pull, so the value left by the previous mode is
      // clamped here. If scaleMin exceeds ThrowScale, the first branch makes scaleMin win.
      float scaleMin = Mathf.Max(_partyBounds.extents.y / ortho_height, this.MinScale);
      float scaleMax = this.ThrowScale;
      float c = _requestScale;

      if (c < scaleMin) {
        c = scaleMin;
      } else if (c > scaleMax) {
        c = scaleMax;
      }

      _currentScale = Mathf.Lerp(_currentScale, c, _zoomWeight);
      ortho_height *= _currentScale;
      ortho_width *= _currentScale;
          
      _camera.orthographicSize = ortho_height;
      _requestPosition = _targetObject.transform.position + _targetOffset * _currentScale;

      Vector3 position_c = _currentPosition;
      Vector3 position_r = _requestPosition;
      position_c = Vector3.Lerp(position_c, position_r, _moveWeight);

      // Only x and y are copied, so z keeps whatever earlier routines set. This routine does not
      // keep the view inside the wave rect.
      _currentPosition.x = position_c.x;
      _currentPosition.y = position_c.y;

      this.transform.position = _currentPosition + _shakeOffset / _currentScale;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Pushs the mode.
    /// </summary>
    private void PushMode_()
    {
      _workTimer = Mathf.Clamp01(_workTimer + Director.DeltaTime * _timeWeight);

      float scale = _ignorePinch ? 0.0f : _pinchScale;
      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;
      float zoom_scale = _defaultScale + (this.MaxScale - _defaultScale) * scale;

      this.PartyBounds = new Bounds(
        _targetObject.transform.position + _targetOffset * _currentScale,
        new Vector3(ortho_width * zoom_scale * 2.0f, ortho_height * zoom_scale * 2.0f, 0.0f)
      );

      float scaleMin = Mathf.Max(_partyBounds.extents.y / ortho_height, this.MinScale);
      float scaleMax = this.ThrowScale;
      // Blends from the scale saved on entry down to scaleMin over the timer. Easing then uses
      // _workScale as its base; with ZoomWeight 1 from ApplyPushMode, the scale equals c each
      // frame.
      float c = Mathf.Lerp(_workScale, scaleMin, _workTimer);

      if (c < scaleMin) {
        c = scaleMin;
      } else if (c > scaleMax) {
        c = scaleMax;
      }

      _currentScale = Mathf.Lerp(_workScale, c, _zoomWeight);

      ortho_height *= _currentScale;
      ortho_width *= _currentScale;
          
      _camera.orthographicSize = ortho_height;
      _requestPosition = _targetObject.transform.position + _targetOffset * _currentScale;

      Vector3 position_c = _currentPosition;
      Vector3 position_r = _requestPosition;
      // Eases by the timer instead of MoveWeight. Because the eased result feeds back each frame,
      // it converges quickly and lands exactly on the request once t reaches 1.
      position_c = Vector3.Lerp(position_c, position_r, _workTimer);

      _currentPosition.x = position_c.x;
      _currentPosition.y = position_c.y;

      this.transform.position = _currentPosition + _shakeOffset / _currentScale;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Throws the mode.
    /// </summary>
    private void ThrowMode_()
    {
      _workTimer = Mathf.Clamp01(_workTimer + Director.DeltaTime * _timeWeight);

      float scale = _ignorePinch ? 0.0f : _pinchScale;
      // The view's bottom is pinned at a floor of 0.95. When the wave rect is relatively wider
      // than the screen, the top limit is stretched by the ratio, and it becomes a half-height
      // after the floor is subtracted. Default rect at 16:9: g ≈ 7.03 and h = 10, so there is no
      // stretch, and upper = (24 − 0.95)/2 = 11.525.
      float upper_limit = _waveRect.yMax;
      float lower_limit = 0.95f; // Hardcode
      float aspect_ratio_g = _waveRect.width / this.OrthoWidth;
      float aspect_ratio_h = _waveRect.height / this.OrthoHeight;

      if (aspect_ratio_g > aspect_ratio_h) {
        upper_limit *= aspect_ratio_g / aspect_ratio_h;
      }

      upper_limit = (upper_limit - lower_limit) * 0.5f;

      Vector3 target_position = _targetObject.transform.position + _targetOffset * _currentScale;
      float zoom_scale = _defaultScale + (this.MaxScale - _defaultScale) * scale;
      // The half-height grows with the target's height above the floor, times the pinch zoom.
      float ortho_height = (target_position.y - lower_limit) * zoom_scale;
      const float threshold = 1.5f; // Hardcode

      // Below 1.5 × 3.2 = 4.8 the base 3.2 is used. Heights above 4.8 are mapped linearly from
      // [4.8, upper] onto [3.2, upper]. Example with upper 11.525: 8.1 gives (8.1−4.8)/6.725 ≈
      // 0.49, and 3.2 + 0.49 × 8.325 ≈ 7.28.
      if (ortho_height < (this.OrthoHeight * threshold)) {
        ortho_height = this.OrthoHeight;
      } else if (ortho_height > upper_limit) {
        ortho_height = upper_limit;
      }

      if (ortho_height > (this.OrthoHeight * threshold)) {
        ortho_height = Mathf.Lerp(
          this.OrthoHeight, upper_limit,
          (ortho_height - this.OrthoHeight * threshold) / (upper_limit - this.OrthoHeight * threshold)
        );
      }

      // The camera size and frame come straight from ortho_height. _currentScale eases separately
      // and only affects the target offset and the shake division.
      float ortho_width = ortho_height * this.AspectRatio;

      this.RequestScale = ortho_height / this.OrthoHeight;

      _currentScale = Mathf.Lerp(_currentScale, _requestScale, _zoomWeight);

      _camera.orthographicSize = ortho_height;

      // Places the centre one half-height above the floor, so the floor is the view's bottom edge.
      // Only the xMax, xMin and yMin limits are applied afterwards.
      target_position.y = lower_limit + ortho_height;
      _requestPosition = target_position;

      // 端に寄った場合視野が広がらないように補正
      if ((_requestPosition.x + ortho_width) > _waveRect.xMax) {
        _requestPosition.x = _waveRect.xMax - ortho_width;
      }

      if ((_requestPosition.x - ortho_width) < _waveRect.xMin) {
        _requestPosition.x = _waveRect.xMin + ortho_width;
      }

      if ((_requestPosition.y - ortho_height) < _waveRect.yMin) {
        _requestPosition.y = _waveRect.yMin + ortho_height;
      }

      Vector3 position_c = _currentPosition;
      Vector3 position_r = _requestPosition;
      position_c = Vector3.Lerp(position_c, position_r, _workTimer);

      _currentPosition.x = position_c.x;
      _currentPosition.y = position_c.y;

      this.transform.position = _currentPosition + _shakeOffset / _currentScale;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Scrolls the mode.
    /// </summary>
    private void ScrollMode_()
    {
      float scale = _ignorePinch ? 0.0f : _pinchScale;
      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;
      float zoom_scale = _defaultScale + (this.MaxScale - _defaultScale) * scale;

      this.PartyBounds = new Bounds(
        _targetObject.transform.position + _targetOffset * _currentScale,
        new Vector3(ortho_width * zoom_scale * 2.0f, ortho_height * zoom_scale * 2.0f, 0.0f)
      );

      // Runs once per entry, since LateUpdate resets the phase on each state change. It seeds the
      // swipe at the party box centre through the clamping setter; later frames keep the user's
      // swipe.
      if (_workPhase == 0) {
        this.SwipeOffset = _partyBounds.center;
        _workPhase = 1;
      }

      Bounds bs = this.SwipeSrc;
      Bounds bd = this.SwipeDst;
      float t = this.SwipeT;

      // The half-height blends between the left and right boxes by how far the swipe has moved.
      // The left box is the enemy box when that one lies further left.
      float y = Mathf.Lerp(bs.extents.y, bd.extents.y, t);

      this.RequestScale = y / ortho_height;

      float scaleMin = Mathf.Max(_partyBounds.extents.y / ortho_height, this.MinScale);
      // The upper bound is the largest of the enemy-based scale, scaleMin and MaxScale. Enemy
      // half-height 3.2 gives 1, so with MaxScale 5 the bound is 5.
      float scaleMax = Mathf.Max(_enemyBounds.extents.y / ortho_height, scaleMin);

      if (scaleMax < this.MaxScale) {
        scaleMax = this.MaxScale;
      }

      float c = _requestScale;

      if (c < scaleMin) {
        c = scaleMin;
      } else if (c > scaleMax) {
        c = scaleMax;
      }

      _currentScale = Mathf.Lerp(_currentScale, c, _zoomWeight);

      ortho_height *= _currentScale;
      ortho_width *= _currentScale;
          
      _camera.orthographicSize = ortho_height;
      // Vertical position follows the box blend, while x follows the swipe directly.
      _requestPosition = Vector3.Lerp(bs.center, bd.center, t);
      _requestPosition.x = _swipeOffset.x;

      Vector3 position_c = _currentPosition;
      Vector3 position_r = _requestPosition;
      position_c = Vector3.Lerp(position_c, position_r, _moveWeight);

      _currentPosition.x = position_c.x;
      _currentPosition.y = position_c.y;

      // 端に寄った場合視野が広がらないように補正
      if ((_currentPosition.x + ortho_width) > _waveRect.xMax) {
        _currentPosition.x = _waveRect.xMax - ortho_width;
      }

      if ((_currentPosition.x - ortho_width) < _waveRect.xMin) {
        _currentPosition.x = _waveRect.xMin + ortho_width;
      }

      if ((_currentPosition.y + ortho_height) > _waveRect.yMax) {
        _currentPosition.y = _waveRect.yMax - ortho_height;
      }

      if ((_currentPosition.y - ortho_height) < _waveRect.yMin) {
        _currentPosition.y = _waveRect.yMin + ortho_height;
      }

      this.transform.position = _currentPosition + _shakeOffset / _currentScale;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Automatics the mode.
    /// </summary>
    private void AutoMode_()
    {
      _workTimer = Mathf.Clamp01(_workTimer + Director.DeltaTime * _timeWeight);

      float scale = _ignorePinch ? 0.0f : _pinchScale;
      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;
      float zoom_scale = _defaultScale + (this.MaxScale - _defaultScale) * scale;

      this.PartyBounds = new Bounds(
        _targetObject.transform.position + _targetOffset * _currentScale,
        new Vector3(ortho_width * zoom_scale * 2.0f, ortho_height * zoom_scale * 2.0f, 0.0f)
      );

      // Blends from the frame saved on entry to the right-hand box over the timer. On the very
      // first frame, no state change has occurred, so the saved frame is an empty box at the
      // origin.
      Bounds bs = _workBounds;
      Bounds bd = this.RBounds;
      float t = _workTimer;

      float y = Mathf.Lerp(bs.extents.y, bd.extents.y, t);

      this.RequestScale = y / ortho_height;

      float scaleMin = Mathf.Max(_partyBounds.extents.y / ortho_height, this.MinScale);
      float scaleMax = Mathf.Max(_enemyBounds.extents.y / ortho_height, scaleMin);

      if (scaleMax < this.MaxScale) {
        scaleMax = this.MaxScale;
      }

      float c = _requestScale;

      if (c < scaleMin) {
        c = scaleMin;
      } else if (c > scaleMax) {
        c = scaleMax;
      }

      _currentScale = Mathf.Lerp(_currentScale, c, _zoomWeight);

      ortho_height *= _currentScale;
      ortho_width *= _currentScale;

      _camera.orthographicSize = ortho_height;
      _requestPosition = Vector3.Lerp(bs.center, bd.center, t);

      // Clamps the requested position before easing, unlike Target and Scroll, which clamp the
      // eased position.
      if ((_requestPosition.x + ortho_width) > _waveRect.xMax) {
        _requestPosition.x = _waveRect.xMax - ortho_width;
      }

      if ((_requestPosition.x - ortho_width) < _waveRect.xMin) {
        _requestPosition.x = _waveRect.xMin + ortho_width;
      }

      if ((_requestPosition.y + ortho_height) > _waveRect.yMax) {
        _requestPosition.y = _waveRect.yMax - ortho_height;
      }

      if ((_requestPosition.y - ortho_height) < _waveRect.yMin) {
        _requestPosition.y = _waveRect.yMin + ortho_height;
      }

      Vector3 position_c = _currentPosition;
      Vector3 position_r = _requestPosition;
      position_c = Vector3.Lerp(position_c, position_r, _moveWeight);

      _currentPosition.x = position_c.x;
      _currentPosition.y = position_c.y;

      this.transform.position = _currentPosition + _shakeOffset / _currentScale;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Wholes the mode.
    /// </summary>
    private void WholeMode_()
    {
      _workTimer = Mathf.Clamp01(_workTimer + Director.DeltaTime * _timeWeight);

      float scale = _ignorePinch ? 0.0f : _pinchScale;
      float t = _workTimer;
      float ortho_height = this.OrthoHeight;
      float ortho_width = this.OrthoWidth;
      float zoom_scale = _defaultScale + (this.MaxScale - _defaultScale) * scale;

      // Builds the party box with _requestScale instead of _currentScale, unlike the other
      // routines.
      this.PartyBounds = new Bounds(
        _targetObject.transform.position + _targetOffset * _requestScale,
        new Vector3(ortho_width * zoom_scale * 2.0f, ortho_height * zoom_scale * 2.0f, 0.0f)
      );

      Bounds bd = this.WaveBounds;

      // Zooms out to cover the whole wave rect. The scale blends from the entry scale by the timer
      // alone, and the request is written without the RequestScale clamp.
      _requestScale = this.MaxScale;
      _currentScale = Mathf.Lerp(_workScale, _requestScale, t);

      ortho_height *= _currentScale;
      ortho_width *= _currentScale;

      _camera.orthographicSize = ortho_height;
      // Moves from the entry frame centre toward the wave rect centre over the timer, then eases
      // by MoveWeight on top.
      _requestPosition = Vector3.Lerp(_workBounds.center, bd.center, t);

      Vector3 position_c = _currentPosition;
      Vector3 position_r = _requestPosition;
      position_c = Vector3.Lerp(position_c, position_r, _moveWeight);

      _currentPosition.x = position_c.x;
      _currentPosition.y = position_c.y;

      // 端に寄った場合視野が広がらないように補正
      if ((_currentPosition.x + ortho_width) > _waveRect.xMax) {
        _currentPosition.x = _waveRect.xMax - ortho_width;
      }

      if ((_currentPosition.x - ortho_width) < _waveRect.xMin) {
        _currentPosition.x = _waveRect.xMin + ortho_width;
      }

      if ((_currentPosition.y + ortho_height) > _waveRect.yMax) {
        _currentPosition.y = _waveRect.yMax - ortho_height;
      }

      if ((_currentPosition.y - ortho_height) < _waveRect.yMin) {
        _currentPosition.y = _waveRect.yMin + ortho_height;
      }

      this.transform.position = _currentPosition + _shakeOffset / _currentScale;
      _frameBounds = new Bounds(_currentPosition, new Vector3(ortho_width * 2.0f, ortho_height * 2.0f, 0.0f));
    }

    /// <summary>
    /// Fixeds the mode.
    /// </summary>
    private void FixedMode_()
    {
    }

    #endregion
    #region Callback


    /// <summary>
    /// Registers the callback.
    /// </summary>
    /// <param name="go">The GameObject.</param>
    private void RegisterCallback(GameObject go)
    {
      // Objects inactive in the hierarchy are dropped rather than queued, so they receive no
      // OnCameraFixed for this frame.
      if (go.activeInHierarchy) {
        _onCameraFixed.Add(go);
      }
    }

    #endregion

    #endregion
    #region Private

    /// <summary>
    /// Both states start as Auto, so the first LateUpdate sees no change and runs Auto with zeroed
    /// work fields.
    /// </summary>
    private States _currentState = States.Auto;
    private States _requestState = States.Auto;
    /// <summary>
    /// Read only by ScrollMode_, which uses it to seed the swipe once per entry.
    /// </summary>
    private int _workPhase = 0;
    private int _workCount = 0;
    /// <summary>
    /// The scale at the last state change. Push, PreClose, Closing and Whole blend from it.
    /// </summary>
    private float _workScale = 0.0f;
    private float _workTimer = 0.0f;
    /// <summary>
    /// The camera centre without shake. The transform receives this plus the scaled shake.
    /// </summary>
    private Vector3 _currentPosition = Vector3.zero;
    /// <summary>
    /// The position the current mode eases toward. Throw and Auto clamp it to the wave rect before
    /// easing.
    /// </summary>
    private Vector3 _requestPosition = Vector3.zero;
    /// <summary>
    /// Objects waiting for this frame's OnCameraFixed message. The queue is emptied after each
    /// dispatched LateUpdate.
    /// </summary>
    private GameObjects _onCameraFixed = new GameObjects();
    /// <summary>
    /// The frame visible at the last state change. Opening, PreClose, Closing, Target, Auto and
    /// Whole blend from it.
    /// </summary>
    private Bounds _workBounds = new Bounds();

    #endregion
  }
}
