/*
 * Reports this device to the launch endpoint and receives the asset bundle catalog plus three
 * flags. LaunchRequest sends an empty session_id, the device type and the device identifier
 * through DefaultHttpRequest.send. On success LaunchListener builds a LaunchResponse, which parses
 * each catalog entry, reads and logs the flags, switches the server configuration when the exam
 * flag is set, and then calls onLaunch. On error the JSON error code goes to onLaunchFailed.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex;
using Dalledex.Model;

namespace Dalledex.Network
{
    public class LaunchListener : DefaultRequestListener
    {
        public interface IEventListener
        {
            void onLaunch( LaunchResponse response );
            void onLaunchFailed( int errorCode );
        }
        
        private IEventListener EventListener { get; set; }

        public LaunchListener(IEventListener listener)
        {
            EventListener = listener;
        }
        
        public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
        {
            new LaunchResponse(EventListener, result);
        }
        
        public override void onError(UnityLibs.Network.HttpResponse response)
        {
            var result = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
            
            var field = new DefaultHttpRequest.DefaultField(result);
            
            EventListener.onLaunchFailed(field.Code);
        }
    }

    public class LaunchRequest : ContainerHttpRequest
    {
        public LaunchRequest()
        : base(GameConfig.Game_Server_Url+"/launch")
        {
            // session_id is sent as an empty string instead of gv.Instance.SessionId.
            Body["session_id"] = string.Empty;
			Body["device_type"] = (int)SystemInfo.DeviceType.GooglePlay;
			var systemInfo = SystemInfo.toHashtable();
			Data["device_unique_identifier"] = systemInfo["device_unique_identifier"].ToString();
        }
        
        public static void send(DefaultHttpRequest.IEventListener target)
        {
            var request = new LaunchRequest();
            
            DefaultHttpRequest.send(request, target);
        }
    }

    public class LaunchResponse
    {
		public AssetBundleCatalog[] AssetBundle {get;set;}
        public bool IsExam { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsSkip { get; set; }
            
        public LaunchResponse( LaunchListener.IEventListener listener, Dictionary<string, object> response )
        {
			// asset_bundle is a required key; an empty list yields a zero-length AssetBundle
			// array.
			List<object> assetBundleCatalog = response [ "asset_bundle" ] as List<object>;
            this.AssetBundle = new AssetBundleCatalog[ assetBundleCatalog.Count ];
            for ( int i = 0; i < assetBundleCatalog.Count; ++ i )
            {
                this.AssetBundle[i] = createAssetBundleCatalog(assetBundleCatalog[i] as Dictionary<string, object>);
            }
            // Each flag defaults to false when its key is missing, so a reply without any of them
            // leaves IsExam, IsUpdate and IsSkip all false.
            this.IsExam = response.ContainsKey("is_exam") ? bool.Parse(response["is_exam"].ToString()) : false;
            this.IsUpdate = response.ContainsKey("is_update") ? bool.Parse(response["is_update"].ToString()) : false;
            this.IsSkip = response.ContainsKey("is_skip") ? bool.Parse(response["is_skip"].ToString()) : false;

            Logger.info("<color=green>!! IsExam !!</color> -> " + IsExam.ToString());
            Logger.info("<color=green>!! IsUpdate !!</color> -> " + IsUpdate.ToString());
            Logger.info("<color=green>!! IsSkip !!</color> -> " + IsSkip.ToString());

            // The server switch happens before onLaunch, so it has already been made when the
            // listener runs.
            if (IsExam) {
                GameConfig.changeServer("SERVER_CONFIG_EXAM");
            }

            listener.onLaunch( this );
        }
        
        /// <summary>
        /// Each catalog entry is filled by AssetBundleCatalog.parse from its own dictionary.
        /// </summary>
        private AssetBundleCatalog createAssetBundleCatalog(Dictionary<string, object> node)
        {
            var assetBundleCatalog = new AssetBundleCatalog();
            assetBundleCatalog.parse( node );
            return assetBundleCatalog;
        }
    }
}
