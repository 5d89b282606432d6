/*
 * Sends periodic keep-alive requests from Update. While Enabled, meaning both the scene flag and
 * the sleep flag are clear, frame time accumulates. Once it exceeds a positive interval and no
 * request is in flight, RequestHelper.keepAlive is called with this object as listener. Either
 * callback clears the in-flight flag and restarts the count, so after each reply the next request
 * waits at least one interval. setValidScene recomputes the scene flag on initialization and after
 * each level load, and returning from pause can trigger an immediate request when ResumeRequest is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalledex.Network
{
    /// <summary>
    /// 定期更新
    /// </summary>
    public partial class RegularHttpRequest : UniqueComponent<RegularHttpRequest>, KeepAliveListener.IEventListener
    {
        [SerializeField]
        private List<string> IgnoreScenes;

        private bool DisabledScene { get; set; }
        private bool Sleeping { get; set; }
        private bool Requesting { get; set; }
        public bool ResumeRequest { get; set; }

        private float ElapsedTime { get; set; }

        private float IntervalTime { get; set; }

        public bool Enabled { get { return !DisabledScene && !Sleeping; } }

        protected override void initialize()
        {
            setValidScene();
        }

        private void OnLevelWasLoaded(int level)
        {
            setValidScene();
        }

        /// <summary>
        /// リクエスト可能なのか？
        /// </summary>
        /// <returns></returns>
        private bool canAbleRequest()
        {
            // The comparison is strict: with IntervalTime 30, a request goes out on the first
            // frame where ElapsedTime passes 30. The default interval of 0 keeps requests off
            // until setInterval is given a positive value.
            return !Requesting && ElapsedTime > IntervalTime && IntervalTime > 0;
        }

        /// <summary>
        /// リセット
        /// </summary>
        private void reset()
        {
            Requesting = false;
            ElapsedTime = 0;
        }

        private void Update()
        {
            if ( Enabled )
            {
                // Time counts only while enabled, so sleeping pauses the count rather than
                // resetting it.
                ElapsedTime += Time.deltaTime;

                if( canAbleRequest() )
                {
                    // Set before keepAlive, so a callback arriving during that call clears it
                    // instead of being overwritten afterwards.
                    Requesting = true;
                    Logger.info( "<color=green>RequestHelper.keepAlive:" + string.Format( "{0}", ElapsedTime ) + "</color>" );
                    RequestHelper.keepAlive( this );
                }
            }
        }

        /// <summary>
        /// 復帰した
        /// </summary>
        /// <param name="pauseStatus"></param>
        private void OnApplicationPause( bool pauseStatus )
        {
            // Unity passes false when the application resumes.
            if( !pauseStatus )
            {
                Logger.info( "Resume to KeepAlive:" + ElapsedTime );
                // The in-flight check prevents a second concurrent request; ElapsedTime is left
                // for the callback's reset.
                if( ResumeRequest && !Requesting )
                {
                    Requesting = true;
                    RequestHelper.keepAlive( this );
                }
            }
        }

        /// <summary>
        /// Webから成功が帰る
        /// </summary>
        public void onKeepAlive()
        {
            reset();
            Logger.info( "[RegularHttpRequest] Success KeepAlive" );
        }

        /// <summary>
        /// Webから失敗が帰る
        /// </summary>
        /// <param name="errorCode"></param>
        public void onKeepAliveFailed(int errorCode)
        {
            // A failure resets the same way as a success, so the next attempt waits a full
            // interval.
            reset();
            Logger.info( "[RegularHttpRequest] Failed KeepAlive" );
        }

        /// <summary>
        /// 定期更新用定期間隔を
        /// </summary>
        /// <param name="interval">この時間(秒)に実行する</param>
        public void setInterval(float interval)
        {
            // Changing the interval also restarts the count.
            ElapsedTime = 0;
            IntervalTime = interval;
            Logger.info( "<color=yellow>SetInterval to KeepAlive:" + interval + "</color>" );
        }

        public void resume(bool resetTime = false)
        {
            Sleeping = false;

            // Without resetTime the accumulated time is kept, so a request may go out on the next
            // frame if it already exceeds the interval.
            if( resetTime )
            {
                ElapsedTime = 0;
                Logger.info( "resume resetTime." );
            }
        }

        public void sleep()
        {
            Sleeping = true;
        }

        /// <summary>
        /// 再開時にリクエストするなら、編集後のinterfaceを用意して復帰をこのクラスに管理させる
        /// </summary>
        /// <param name="enable"></param>
        public void setResumeRequest(bool enable)
        {
            ResumeRequest = enable;
        }
    }
}
