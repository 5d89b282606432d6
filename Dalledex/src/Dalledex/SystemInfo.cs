/*
 * Collects a snapshot of the device's hardware, graphics, input and OS capabilities from Unity's
 * engine SystemInfo into a Hashtable keyed by snake_case names. It also adds an identifier
 * obtained from BindCYLauncher.GetUUID and writes that identifier to the log. Each call builds a
 * fresh table, so nothing is cached or shared between calls.
 */
using UnityEngine;
using System.Collections;

using Binding;

namespace Dalledex
{
	/// <summary>
	/// Shares its name with UnityEngine.SystemInfo, so inside Dalledex every engine property needs the
	/// full name. A bare SystemInfo here means this class.
	/// </summary>
	public class SystemInfo
	{
		/// <summary>
		/// Store the app was installed from, sent as device_type.
		/// </summary>
		public enum DeviceType
		{
			/// <summary>
			/// The explicit 1 keeps the numeric value fixed no matter how members are ordered or
			/// added later.
			/// </summary>
			GooglePlay = 1,
		}

		/// <summary>
		/// Values keep their engine types: strings, ints, bools, and npot_support as a
		/// UnityEngine.NPOTSupport enum value. Whatever serializes the table must therefore handle
		/// each of these kinds.
		/// </summary>
		public static Hashtable toHashtable()
		{
			Hashtable systemInfo = new Hashtable();

			systemInfo["device_model"] = UnityEngine.SystemInfo.deviceModel;
			systemInfo["device_name"] = UnityEngine.SystemInfo.deviceName;
			// The identifier comes from the native binding rather than from Unity's
			// deviceUniqueIdentifier, and the full value is logged on the next line.
			systemInfo["device_unique_identifier"] = BindCYLauncher.GetUUID();
			Logger.info("device_unique_identifier -> " + systemInfo["device_unique_identifier"]);

			systemInfo["graphics_device_id"] = UnityEngine.SystemInfo.graphicsDeviceID;
			systemInfo["graphics_device_name"] = UnityEngine.SystemInfo.graphicsDeviceName;
			systemInfo["graphics_device_vendor"] = UnityEngine.SystemInfo.graphicsDeviceVendor;
			systemInfo["graphics_device_vendor_id"] = UnityEngine.SystemInfo.graphicsDeviceVendorID;
			systemInfo["graphics_device_version"] = UnityEngine.SystemInfo.graphicsDeviceVersion;
			// Unity reports both graphics_memory_size and system_memory_size in megabytes.
			systemInfo["graphics_memory_size"] = UnityEngine.SystemInfo.graphicsMemorySize;
			systemInfo["graphics_pixel_fillrate"] = UnityEngine.SystemInfo.graphicsPixelFillrate;
			systemInfo["graphics_shader_level"] = UnityEngine.SystemInfo.graphicsShaderLevel;

			systemInfo["npot_support"] = UnityEngine.SystemInfo.npotSupport;
			systemInfo["operating_system"] = UnityEngine.SystemInfo.operatingSystem;

			systemInfo["processor_count"] = UnityEngine.SystemInfo.processorCount;
			systemInfo["processor_type"] = UnityEngine.SystemInfo.processorType;

			systemInfo["supported_render_target_count"] = UnityEngine.SystemInfo.supportedRenderTargetCount;
			systemInfo["supports_3d_textures"] = UnityEngine.SystemInfo.supports3DTextures;
			systemInfo["supports_accelerometer"] = UnityEngine.SystemInfo.supportsAccelerometer;
			systemInfo["supports_compute_shaders"] = UnityEngine.SystemInfo.supportsComputeShaders;
			systemInfo["supports_gyroscope"] = UnityEngine.SystemInfo.supportsGyroscope;
			systemInfo["supports_image_effects"] = UnityEngine.SystemInfo.supportsImageEffects;
			systemInfo["supports_instancing"] = UnityEngine.SystemInfo.supportsInstancing;
			systemInfo["supports_location_service"] = UnityEngine.SystemInfo.supportsLocationService;
			systemInfo["supports_render_textures"] = UnityEngine.SystemInfo.supportsRenderTextures;
			systemInfo["supports_render_to_cubemap"] = UnityEngine.SystemInfo.supportsRenderToCubemap;
			systemInfo["supports_shadows"] = UnityEngine.SystemInfo.supportsShadows;
			systemInfo["supports_stencil"] = UnityEngine.SystemInfo.supportsStencil;
			systemInfo["supports_vibration"] = UnityEngine.SystemInfo.supportsVibration;

			systemInfo["system_memory_size"] = UnityEngine.SystemInfo.systemMemorySize;

			return systemInfo;
		}
	}
}
