// Stand-in for Stan's Assets' AndroidSocialGate share calls: no device here, so it prints what it
// was asked to share.
using UnityEngine;

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string packageNamePattern)
    {
        Debug.Output("[share] " + caption + ": " + message);
    }
    public static void ShareTwitterGif(string gifPath, string message)
    {
        Debug.Output("[share] " + gifPath + ": " + message);
    }
}
