/*
 * Exposes OS version parts and iPhone, iPad and iPod touch flags as static properties; in this
 * code each one returns a fixed value, 0 for every version part and false for every device check,
 * whatever platform is running.
 */
using UnityEngine;

public class OSHelper
{
    public static int MajorVersion {
        get {
            return 0;
        }
    }

    public static int MinorVersion {
        get {
            return 0;
        }
    }
    
    public static int Revision {
        get {
            return 0;
        }
    }
    
    public static int Build {
        get {
            return 0;
        }
    }

    public static bool IdiomIsiPhone {
        get {
            return false;
        }
    }

    public static bool IdiomIsiPad {
        get {
            return false;
        }
    }
    
    public static bool DeviceIsiPhone {
        get {
            return false;
        }
    }
    
    public static bool DeviceIsiPad {
        get {
            return false;
        }
    }
    
    public static bool DeviceIsiPodTouch {
        get {
            return false;
        }
    }
}
