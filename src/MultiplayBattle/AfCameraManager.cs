/*
 * Runs the battle camera presentations by switching between a follow-driven main camera, a
 * path-animated moving camera and an animator camera built at runtime. PlayPathCamera looks up a
 * CameraInfo in AfCameraTable, instantiates its path prefab through the _prefabs cache, places it
 * with SetTransformCamera, chooses its look target with SetCameraProperty and plays it on
 * movingCamera. A row with a nextID gets a second path prepared up front and chained through
 * nextAnimation. OnNextAnimationStarted swaps the shared _currentCamera/_currentCameraInfo over to
 * that second path, and OnAnimationFinished fires the one-shot finished handlers and returns to
 * the main camera when _autoReset is set. Flash, focus lines, shake and the battle-win approach
 * are separate effects placed on whichever camera is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MultiplayBattle
{
    /// <summary>
    /// カメラ演出管理クラス。
    /// </summary>
    public class AfCameraManager : MonoSingleton<AfCameraManager>
    {
        /// <summary>カメラ終了時のイベントです。</summary>
        public delegate void FinishedCameraEventHandler(int id);

        /// <summary>追従カメラ。</summary>
        public AfFollowCamera followCamera;

        /// <summary>メインカメラ。</summary>
        public Camera mainCamera;

        /// <summary>演出カメラ。</summary>
        public Camera movingCamera;

        /// <summary>再生中カメラ。</summary>
        private CameraPathBezierAnimator _currentCamera;

        /// <summary>再生中カメラ情報。</summary>
        private AfCameraTable.CameraInfo _currentCameraInfo;

        /// <summary>アニメーターカメラ。</summary>
        private GameObject _animatorCamera;

        /// <summary>フラッシュエフェクトです。</summary>
        public GameObject flashEffectPrefab;

        /// <summary>集中線エフェクト。</summary>
        public GameObject focusLineEffect;

        /// <summary>プレハブ。</summary>
        private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        /// <summary>次カメラ演出時のイベントです。</summary>
        private Dictionary<int, NextCameraEventHandler> _nextEvents = new Dictionary<int, NextCameraEventHandler>();

        /// <summary>カメラ演出終了時のイベントです。</summary>
        private Dictionary<int, FinishedCameraEventHandler> _finishedEvents = new Dictionary<int, FinishedCameraEventHandler>();

        /// <summary>カメラ演出終了時に自動でメインカメラに戻すか。</summary>
        private bool _autoReset = true;

        //----------------------------------------------------------------
        /// <summary>
        /// 全てのカメラを消す
        /// </summary>
        public void TurnOffAllCamera()
        {
            // Nothing is re-enabled here; PlayAnimatorCamera relies on this so that its new camera
            // is the only one left rendering.
            mainCamera.enabled = false;
            movingCamera.enabled = false;
            Destroy(_animatorCamera);
        }

        //----------------------------------------------------------------
        /// <summary>
        /// メインカメラのターゲットをセットする
        /// </summary>
        public void SetMainCameraTarget(Transform target)
        {
            // The win-camera coroutine must be stopped first, or it would keep SmoothDamp-ing the
            // main camera's local position away from the fixed pose set next.
            StopCoroutine("MovingBattleWinCamera");
            mainCamera.transform.localPosition  = new Vector3(1.4f, 2.1f, -3.2f);
            mainCamera.transform.localRotation  = Quaternion.Euler(2.4f, 345f, 0.0f);
            followCamera.SetTarget(target);
        }

        /// <summary>
        /// カメラ演出中か調べる。
        /// </summary>
        public bool IsPlaying()
        {
            // Only path cameras count; an animator camera from PlayAnimatorCamera does not make
            // this true.
            return _currentCamera != null;
        }

        /// <summary>
        /// 現在のカメラを終了し、メインカメラに戻す。
        /// </summary>
        public void ResetCamera()
        {
            // 再生中のカメラを終了する
            if (_currentCamera != null)
            {
                // The chained follow-up path is its own instantiated object, so it has to be
                // destroyed as well or it would be left in the scene.
                if (_currentCamera.nextAnimation != null)
                {
                    Destroy(_currentCamera.nextAnimation.gameObject);
                }
                Destroy(_currentCamera.gameObject);
                // Clearing the info as well lets PlayPathCamera accept the same id again, since it
                // ignores a request whose info equals _currentCameraInfo.
                _currentCamera = null;
                _currentCameraInfo = null;
            }
            Destroy(_animatorCamera);

            // 基本カメラに戻す
            followCamera.Reset();
            mainCamera.enabled  = true;
            movingCamera.enabled = false;
            // Restores the default so the next path camera returns to the main camera on finish
            // unless the caller passes false again.
            _autoReset          = true;
            StopCoroutine("MovingBattleWinCamera");
        }

        /// <summary>
        /// カメラを揺らします。
        /// </summary>
        public void ShakingCamera()
        {
            // Needs an iTweenEvent named "HitShake" on the follow camera's object.
            iTweenEvent.GetEvent(followCamera.gameObject, "HitShake").Play();
        }

        /// <summary>
        /// フラッシュを行います
        /// </summary>
        public void Flash()
        {
            // The flash is a new instance each call, parented to whichever of the two cameras is
            // enabled; the animator camera is not considered.
            if ( this.flashEffectPrefab != null )
            {
                GameObject flash = GameObject.Instantiate( flashEffectPrefab ) as GameObject;
                if ( this.mainCamera.enabled )
                {
                    flash.transform.parent = this.mainCamera.transform;
                }
                else
                {
                    flash.transform.parent = this.movingCamera.transform;
                }
                // Fixed local pose puts the flash 0.31 units along the camera's local Z axis.
                flash.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.31f );
                flash.transform.localRotation = Quaternion.Euler( 90.0f, 0.0f, 0.0f );
                flash.transform.localScale = new Vector3( 0.05f, 1.0f, 0.05f );
            }
        }

        /// <summary>
        /// 集中線を表示します。
        /// </summary>
        public void FocusLineEffect( float duration )
        {
            if ( this.focusLineEffect != null )
            {
                // Stopping any earlier run first keeps its pending WaitForSeconds from hiding the
                // effect before the new duration has passed.
                StopFocusLineEffect();
                // Started by name so that StopCoroutine("DoFocusLineEffect") in
                // StopFocusLineEffect can cancel it.
                StartCoroutine( "DoFocusLineEffect", duration );
            }
        }

        /// <summary>
        /// 集中線を止めます。
        /// </summary>
        public void StopFocusLineEffect()
        {
            if ( this.focusLineEffect != null )
            {
                StopCoroutine( "DoFocusLineEffect" );
                this.focusLineEffect.SetActive( false );
            }
        }

        /// <summary>
        /// 集中線を表示します。
        /// </summary>
        private IEnumerator DoFocusLineEffect( float duration )
        {
            // One shared scene object is reused; each run moves it under the camera that is
            // rendering now.
            focusLineEffect.SetActive( true );
            if (mainCamera.enabled)
            {
                focusLineEffect.transform.parent = mainCamera.transform;
            }
            else
            {
                focusLineEffect.transform.parent = movingCamera.transform;
            }
            // Held 2 units along the camera's local Z axis.
            focusLineEffect.transform.localPosition = new Vector3( 0.0f, 0.0f, 2.0f );
            focusLineEffect.transform.localRotation = Quaternion.identity;
            yield return new WaitForSeconds( duration );
            focusLineEffect.SetActive( false );
        }

        /// <summary>
        /// バトル勝利時のカメラ演出
        /// </summary>
        public void BattleWinCamera(Transform target)
        {
            // Without a CapsuleCollider on the target nothing happens, and the camera keeps its
            // previous pose and target.
            CapsuleCollider col = target.gameObject.GetComponent<CapsuleCollider>();
            if (col != null)
            {
                StopCoroutine("MovingBattleWinCamera");
                // The offset scales with the capsule radius: radius 0.5 gives a start of (1, 1,
                // -3), and the coroutine then moves toward (1, 1, -2.5).
                Vector3 battleWinCamLocalPos    = new Vector3(col.radius * 2.0f, col.radius * 2.0f, -col.radius * 6.0f);
                mainCamera.transform.localPosition  = battleWinCamLocalPos;
                mainCamera.transform.localRotation  = Quaternion.Euler(0.0f, 345f, 0.0f);
                
                // The coroutine's goal is 0.5 units further along local Z than the start, so the
                // camera eases in a little.
                battleWinCamLocalPos.z += 0.5f;
                // Started by name so that SetMainCameraTarget, ResetCamera and a later call here
                // can stop it.
                StartCoroutine( "MovingBattleWinCamera", battleWinCamLocalPos );

                followCamera.SetTarget(target);
            }
        }

        /// <summary>
        /// バトル勝利時のカメラ位置移動
        /// </summary>
        private IEnumerator MovingBattleWinCamera(Vector3 targetPos)
        {
            // SmoothDamp keeps its velocity between frames in vel, so vel must live outside the
            // loop.
            Vector3 vel = new Vector3();
            while (true)
            {
                // Yielding first means the first step happens on the frame after BattleWinCamera.
                yield return null;

                // With a 0.014 s smooth time and a 60 units/s speed cap, the short move finishes
                // in a few frames.
                Vector3 newPos = Vector3.SmoothDamp(mainCamera.transform.localPosition, targetPos, ref vel, 0.014f, 60.0f);
                mainCamera.transform.localPosition = newPos;

                // The loop stops within 0.1 units of the goal (squared distance 0.01) with no
                // final snap to it.
                if ((mainCamera.transform.localPosition - targetPos).sqrMagnitude <= 0.01f)
                {
                    break;
                }
            }
        }

        //----------------------------------------------------------------
        /// <summary>
        /// プリロードプレハブのロード
        /// </summary>
        public void Preload(int id)
        {
            // Unknown ids are ignored, so preloading can be attempted for any id.
            AfCameraTable.CameraInfo info = MonoSingleton<AfCameraTable>.Instance.GetInfo(id);
            if (info == null)
            {
                return;
            }
            // ロードしてなければロード
            if (!_prefabs.ContainsKey(info.filename))
            {
                // カメラパス
                string path = string.Format("CameraPath/{0}", info.filename);
                // プレハブをロードして保存
                GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
                // Keyed by filename, so several ids that share one path file load it only once.
                _prefabs.Add(info.filename, prefab);
            }
        }

        public void AllCleanup()
        {
            // Only the cache is cleared; path instances already created stay alive, and later
            // requests load the prefabs again.
            _prefabs.Clear();
        }

        //----------------------------------------------------------------
        /// <summary>
        /// プレハブからオブジェクトを作る
        /// </summary>
        private GameObject GetPathObject(string filename)
        {
            // Lazy counterpart of Preload: a cache miss loads from Resources/CameraPath and stores
            // the result.
            GameObject prefab = null;
            // ロードしたプレハブを探す
            if (!_prefabs.TryGetValue(filename, out prefab))
            {
                // カメラパス
                string path = string.Format("CameraPath/{0}", filename);
                // プレハブをロードして保存
                prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
                _prefabs.Add(filename, prefab);
            }
			// Each call returns a new instance, and the caller owns it and must destroy it.
			return Instantiate(prefab) as GameObject;
        }

        //----------------------------------------------------------------
        /// <summary>
        /// カメラの再生
        /// </summary>
        public void PlayPathCamera(int id, GameObject attachObject, GameObject targetObject = null, bool autoReset = true)
        {
            // Zero or a negative id means that no camera is to be played.
            if (id <= 0)
            {
                return;
            }

            AfCameraTable.CameraInfo info = MonoSingleton<AfCameraTable>.Instance.GetInfo(id);
            if (info == null)
            {
                return;
            }

            // GetInfo hands out the stored instance, so this reference check drops a repeat
            // request for the camera already playing.
            if (_currentCameraInfo == info)
            {
                return;
            }
            _currentCameraInfo = info;
            // Stored per play, so the choice made by the latest call decides what
            // OnAnimationFinished does.
            _autoReset = autoReset;

            // 再生中のカメラを終了する
            if (_currentCamera != null)
            {
                if (_currentCamera.nextAnimation != null)
                {
                    Destroy(_currentCamera.nextAnimation.gameObject);
                }
                // The replaced camera is destroyed without OnAnimationFinished, so finished
                // handlers registered for it are not invoked and stay in _finishedEvents.
                Destroy(_currentCamera.gameObject);
                _currentCamera = null;
            }

            // オブジェクトを取り出す
            GameObject path = GetPathObject(_currentCameraInfo.filename);
            // 情報を設定する
            SetTransformCamera(_currentCameraInfo, path, attachObject);

            // VCカメラのセット
            _currentCamera = path.GetComponent<CameraPathBezierAnimator>();
            // The path animates movingCamera's transform, which is why movingCamera is switched on
            // below.
            _currentCamera.animationTarget = movingCamera.transform;
            // Per-point speed changes and shakes from the table are applied in
            // OnAnimationPointReachedWithNumber.
            _currentCamera.AnimationPointReachedWithNumber += OnAnimationPointReachedWithNumber;
            // カメラの設定を行う
            SetCameraProperty(
                _currentCamera,
                _currentCameraInfo,
                attachObject,
                targetObject);

            // 描画するカメラを演出カメラに
            mainCamera.enabled   = false;
            movingCamera.enabled = true;
            // 再生開始
            if ( _currentCamera.mode != CameraPathBezierAnimator.modes.reverse )
            {
                // A path in reverse mode starts from the 1.0 end; every other mode starts from
                // 0.0.
                _currentCamera.Seek(0.0f);
            }
            else
            {
                _currentCamera.Seek(1.0f);
            }
            _currentCamera.Play();

            // 次があればセットする
            if (_currentCameraInfo.nextID > 0)
            {
                // Only one follow-up is prepared; the follow-up's own nextID is never read here.
                AfCameraTable.CameraInfo nextInfo = MonoSingleton<AfCameraTable>.Instance.GetInfo(_currentCameraInfo.nextID);
                if (nextInfo != null)
                {
                    // オブジェクトを取り出す
                    GameObject nextPath = GetPathObject(nextInfo.filename);
                    // 情報を設定する
                    SetTransformCamera(nextInfo, nextPath, attachObject);
						
                    // VCカメラのセット
                    CameraPathBezierAnimator nextCamera = nextPath.GetComponent<CameraPathBezierAnimator>();
                    // Both paths drive the same movingCamera transform, so the handover keeps the
                    // same camera.
                    nextCamera.animationTarget = _currentCamera.animationTarget;
                    // Finished is hooked on the follow-up rather than the current path, so the
                    // finished handlers run once, at the end of the chain.
                    nextCamera.AnimationFinished += OnAnimationFinished;
					nextCamera.AnimationPointReachedWithNumber += OnAnimationPointReachedWithNumber;
                    // When the follow-up starts, OnNextAnimationStarted destroys the first path
                    // and moves the current state over to it.
                    nextCamera.AnimationStarted += OnNextAnimationStarted;
                    // カメラの設定を行う
                    SetCameraProperty(
                        nextCamera,
                        nextInfo,
                        attachObject,
                        targetObject);

                    _currentCamera.nextAnimation = nextCamera;
                }
                else
                {
                    // 次のカメラに失敗したら終了
                    _currentCamera.nextAnimation = null;
                    // A nextID with no table row falls back to finishing after the first path.
                    _currentCamera.AnimationFinished += OnAnimationFinished;
                }
            }
            else
            {
                // 終了時のイベントの登録
                _currentCamera.nextAnimation = null;
                _currentCamera.AnimationFinished += OnAnimationFinished;
            }
        }

        //----------------------------------------------------------------
        /// <summary>
        /// カメラの初期化
        /// </summary>
        private void SetTransformCamera(AfCameraTable.CameraInfo info, GameObject campath, GameObject attachObject)
        {
            // Places the path object in one of four ways: free in world space, at the attach
            // object's ground position, as a child of the attach object, or as a child of a named
            // descendant of it.
            if (campath == null)
            {
                return;
            }

            if (attachObject == null)
            {
                // With no attach object, the table rotation is applied on top of the prefab's
                // rotation and the offset is taken in the rotated frame.
                campath.transform.rotation *= Quaternion.Euler( info.rotation );    // 角度
                campath.transform.position += campath.transform.rotation * info.position; // 座標
                // A scale of zero is treated as unset because it would collapse the path; one
                // would change nothing.
                if ( info.scale != Vector3.zero && info.scale != Vector3.one )
                {
                    campath.transform.localScale = Vector3.Scale( campath.transform.localScale, info.scale );
                }
            }
            else if (string.IsNullOrEmpty(info.attachPos))
            {
                // The attach object's facing is folded into the path's rotation, so the path turns
                // with the character.
                campath.transform.rotation *= attachObject.transform.rotation * Quaternion.Euler( info.rotation );  // 角度
                Vector3 pos = attachObject.transform.position;
                // Height is dropped, so the path stays at ground level under the attach object
                // whatever its height.
                pos.y = 0.0f;
                // The prefab's own position is rotated as well, so its authored offset follows the
                // character's facing; the table offset is added in the same frame.
                campath.transform.position = campath.transform.rotation * campath.transform.position + pos + campath.transform.rotation * info.position;   // 座標
                if ( info.scale != Vector3.zero && info.scale != Vector3.one )
                {
                    campath.transform.localScale = Vector3.Scale( campath.transform.localScale, info.scale );
                }
            }
            else if ( info.attachPos == "Root" )
            {
                campath.transform.localPosition += info.position;   // 座標
                campath.transform.localRotation *= Quaternion.Euler( info.rotation );   // 角度
                if ( info.scale != Vector3.zero && info.scale != Vector3.one )
                {
                    campath.transform.localScale = Vector3.Scale( campath.transform.localScale, info.scale );
                }
                // Assigning parent keeps the world pose, so the two lines after it copy the world
                // values into local ones and make the pose built above relative to the attach
                // object.
                campath.transform.parent = attachObject.transform;
                campath.transform.localPosition = campath.transform.position;
                campath.transform.localRotation = campath.transform.rotation;
            }
            else
            {
                // If no descendant has that name, the path keeps its prefab pose, unparented, and
                // the table offsets are not applied.
                Transform attachTransfrom = FindChildObj( attachObject.transform, info.attachPos );
                if ( attachTransfrom != null )
                {
                    campath.transform.localPosition += info.position;   // 座標
                    campath.transform.localRotation *= Quaternion.Euler( info.rotation );   // 角度
                    if ( info.scale != Vector3.zero && info.scale != Vector3.one )
                    {
                        campath.transform.localScale = Vector3.Scale( campath.transform.localScale, info.scale );
                    }
                    campath.transform.parent = attachTransfrom;
                    campath.transform.localPosition = campath.transform.position;
                    campath.transform.localRotation = campath.transform.rotation;
                }
            }
        }

        /// <summary>
        /// Depth-first search by name that checks the direct children first, then searches each
        /// child's subtree in order and returns the first match, or null.
        /// </summary>
        private Transform FindChildObj( Transform parent, string objectName )
        {
            if ( parent == null ) return null;

            Transform child = parent.FindChild( objectName );

            if ( parent.FindChild( objectName ) == null )
            {
                for ( int i = 0; i < parent.childCount; ++i )
                {
                    Transform tmpChild = parent.GetChild( i );

                    child = FindChildObj( tmpChild, objectName );

                    if ( child != null )
                        break;
                }
            }

            return child;
        }

        //----------------------------------------------------------------
        /// <summary>
        /// カメラのめいん処理
        /// </summary>
        private void SetCameraProperty(
            CameraPathBezierAnimator animator,  // キャメラ
            AfCameraTable.CameraInfo info,      // 情報
            GameObject attachObject,            // 自分
            GameObject targetObject)            // 相手
        {
            // 速度
            if (info.speed > 0)
            {
                // A speed of zero or less keeps the prefab's own path speed.
                animator.pathSpeed = info.speed;
            }
            // ターゲット設定
            if (info.target == AfCameraTable.TargetType.NONE)
            {
                // With no target, the orientation authored in the path is used.
                animator.bezier.mode = CameraPathBezier.viewmodes.usercontrolled;
            }
            else if (info.target == AfCameraTable.TargetType.SELF)
            {
                // 自分を注目する
                if (attachObject != null)
                {
                    // ターゲットのノード
                    if (string.IsNullOrEmpty(info.targetNode))
                    {
                        animator.bezier.target = attachObject.transform;
                    }
                    else
                    {
                        // Falls back to user-controlled view below when the named node is not
                        // found.
                        animator.bezier.target = FindChildObj( attachObject.transform, info.targetNode );
                    }
                    if (animator.bezier.target != null)
                    {
                        animator.bezier.mode = CameraPathBezier.viewmodes.target;
                    }
                    else
                    {
                        animator.bezier.mode = CameraPathBezier.viewmodes.usercontrolled;
                    }
                }
                else
                {
                    // Without an attach object, SELF has nothing to look at.
                    animator.bezier.mode = CameraPathBezier.viewmodes.usercontrolled;
                }
            }
            else if (info.target == AfCameraTable.TargetType.TARGET)
            {
                // 相手を注目する
                if (targetObject != null)
                {
                    // ターゲットのノード
                    if (string.IsNullOrEmpty(info.targetNode))
                    {
                        animator.bezier.target = targetObject.transform;
                    }
                    else
                    {
                        animator.bezier.target = FindChildObj( targetObject.transform, info.targetNode );
                    }
                    if (animator.bezier.target != null)
                    {
                        animator.bezier.mode = CameraPathBezier.viewmodes.target;
                    }
                    else
                    {
                        animator.bezier.mode = CameraPathBezier.viewmodes.usercontrolled;
                    }
                }
                else
                {
                    // A TargetType value outside the three listed leaves the mode as the prefab
                    // set it, since no branch matches.
                    animator.bezier.mode = CameraPathBezier.viewmodes.usercontrolled;
                }
            }
        }

        //----------------------------------------------------------------
        /// <summary>
        /// 指定ポイントの速度を返す
        /// </summary>
        private float GetPointSpeed(AfCameraTable.CameraInfo info, int pointNum)
        {
            // Returns 0 for a point with no entry, which the caller treats as no speed change.
            float result = 0f;
            if (info.pointSpeed.TryGetValue(pointNum, out result))
            {
                return result;
            }
            return 0.0f;
        }

        //----------------------------------------------------------------
        /// <summary>
        /// 指定ポイントのTween名を返す
        /// </summary>
        private string GetTweenName(AfCameraTable.CameraInfo info, int pointNum)
        {
            // Returns null for a point with no entry, so nothing is played there.
            string result = null;
            if (info.shake.TryGetValue(pointNum, out result))
            {
                return result;
            }
            return null;
        }


        //================================================================
        /// <summary>
        /// カメラ演出終了時のイベントを登録します。
        /// </summary>
        public void AddFinishedCameraEvent( int cameraID, FinishedCameraEventHandler handler )
        {
            // Handlers for one id are combined into a single delegate, so each registration runs
            // once at the next finish.
            FinishedCameraEventHandler ev = null;
            if ( _finishedEvents.TryGetValue( cameraID, out ev ) )
            {
                ev += handler;
                _finishedEvents[cameraID] = ev;
            }
            else
            {
                ev += handler;
                _finishedEvents.Add(cameraID, ev);
            }
        }

        /// <summary>
        /// カメラ演出終了時
        /// </summary>
        private void OnAnimationFinished()
        {
            FinishedCameraEventHandler ev = null;
            // Looked up by the id current at finish time, which for a chained camera is the
            // follow-up's id, so handlers for a chain must be registered under the follow-up id.
            if (_finishedEvents.TryGetValue(_currentCameraInfo.id, out ev))
            {
                ev( _currentCameraInfo.id );
                // Removed after invoking, so handlers are one-shot and must be added again for the
                // next play.
                _finishedEvents.Remove(_currentCameraInfo.id);
            }

            // インスタンスを削除
            if (_currentCamera != null)
            {
                Destroy(_currentCamera.gameObject);
            }

            // With autoReset false the moving camera keeps rendering its last pose until
            // ResetCamera is called.
            if (_autoReset)
            {
                // メインカメラに戻す
                this.mainCamera.enabled = true;
                this.movingCamera.enabled = false;
            }
            _currentCamera = null;
            _currentCameraInfo = null;
        }

        //================================================================
        /// <summary>
        /// 次カメラ演出開始時
        /// </summary>
        public delegate void NextCameraEventHandler(int id);

        /// <summary>
        /// 次カメラ演出開始時にイベントを登録します。（１回のみ呼ばれます）
        /// </summary>
        public void AddNextCameraEvent( int cameraID, NextCameraEventHandler handler )
        {
            // Same merging as AddFinishedCameraEvent; these handlers fire at the handover to the
            // follow-up.
            NextCameraEventHandler ev = null;
            if ( _nextEvents.TryGetValue( cameraID, out ev ) )
            {
                ev += handler;
                _nextEvents[cameraID] = ev;
            }
            else
            {
                ev += handler;
                _nextEvents.Add( cameraID, ev );
            }
        }

        /// <summary>
        /// Runs only on a follow-up path; it fires handlers registered under the first camera's id
        /// and then makes the follow-up current.
        /// </summary>
        private void OnNextAnimationStarted()
        {
            // インスタンスを削除
            if (_currentCamera != null)
            {
                // Destroy is deferred to the end of the frame, so the destroyed animator's
                // nextAnimation can still be read below.
                Destroy(_currentCamera.gameObject);

                if (_currentCamera.nextAnimation != null)
                {
                    NextCameraEventHandler ev = null;
                    if (_nextEvents.TryGetValue(_currentCameraInfo.id, out ev))
                    {
                        ev.Invoke(_currentCameraInfo.id);
                        _nextEvents.Remove(_currentCameraInfo.id);
                    }

                    // カメラ情報を変更
                    _currentCamera = _currentCamera.nextAnimation;
                    // Swapping the info means that point events and the finish now use the
                    // follow-up's table row.
                    _currentCameraInfo = MonoSingleton<AfCameraTable>.Instance.GetInfo( _currentCameraInfo.nextID );
                }
            }
        }

        private void OnAnimationPointReachedWithNumber(int pointNumber)
        {
            // Point events can still come in after the state is cleared, and those are ignored.
            if(_currentCameraInfo == null) {
                return;
            }

            // For example, pointSpeed {2: 5.0} makes the path move at speed 5 from control point 2
            // onward.
            float speed = GetPointSpeed(_currentCameraInfo, pointNumber);
            if(speed > 0) {
                _currentCamera.pathSpeed = speed;
            }

            string tweenName = GetTweenName(_currentCameraInfo, pointNumber);
            if(string.IsNullOrEmpty(tweenName) == false) {
                // The point number is used directly as an index into the path's control points.
                CameraPathBezierControlPoint point = _currentCamera.bezier.controlPoints[ pointNumber ];
                if(point != null) {
                    // The named iTweenEvent must exist on that control point's object.
                    iTweenEvent.GetEvent(point.gameObject, tweenName).Play( );
                }
            }
        }

        //================================================================
        /// <summary>
        /// アニメーターカメラを再生します。
        /// </summary>
        public Animator PlayAnimatorCamera(string path, Transform parent)
        {
            // Every other camera is switched off and any earlier animator camera is replaced, but
            // a playing path camera is left as it is, so IsPlaying can stay true.
            TurnOffAllCamera();
            Destroy(_animatorCamera);

            _animatorCamera = new GameObject("AnimatorCamera");
            _animatorCamera.transform.parent = parent;
            // Turned 180 degrees about Y relative to the parent.
            _animatorCamera.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

            Camera camera = _animatorCamera.AddComponent<Camera>();
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.black;
            camera.nearClipPlane = 0.3f;
            camera.farClipPlane = 1000.0f;
            // Depth 1 draws this camera after cameras of lower depth.
            camera.depth = 1.0f;
            _animatorCamera.AddComponent<AfAutoScalingViewport>();

            Animator animator = _animatorCamera.AddComponent<Animator>();

            // アニメーターコントローラのロードと保存
            RuntimeAnimatorController controller = Resources.Load(path, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            // The controller is loaded from Resources by path; driving its states is left to the
            // caller through the returned Animator.
            animator.runtimeAnimatorController = controller;

            // ResetCamera or TurnOffAllCamera destroys this camera object.
            return animator;
        }

        /// <summary>
        /// アニメーターカメラを再生します。
        /// </summary>
        public Animator PlayAnimatorCamera(RuntimeAnimatorController controller, Transform parent)
        {
            // Same setup as the path overload, but it takes a controller the caller already holds.
            TurnOffAllCamera();
            Destroy(_animatorCamera);

            _animatorCamera = new GameObject("AnimatorCamera");
            _animatorCamera.transform.parent = parent;
            _animatorCamera.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

            Camera camera = _animatorCamera.AddComponent<Camera>();
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.black;
            camera.nearClipPlane = 0.3f;
            camera.farClipPlane = 1000.0f;
            camera.depth = 1.0f;
            _animatorCamera.AddComponent<AfAutoScalingViewport>();

            Animator animator = _animatorCamera.AddComponent<Animator>();

            // アニメーターコントローラのロードと保存
            animator.runtimeAnimatorController = controller;

            // The caller plays states on the returned Animator.
            return animator;
        }
    }
}
