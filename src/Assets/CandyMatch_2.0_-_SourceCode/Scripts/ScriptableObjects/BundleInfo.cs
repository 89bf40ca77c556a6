using UnityEngine;

/// <summary>
/// a place to store info about the bundle that is built
/// since this is a scriptableObject, lets place all relavent Unity Project Settings that are needed at runtime here!
/// </summary>
public class BundleInfo : ScriptableObject
{
    //this should always contain the same version as in the unity project settings
    [SerializeField]
    private string mVersion;

    [SerializeField]
    private string mIdentifier;

    [SerializeField]
    private string mProductName;

    //singleton object to reduce memory and allow global read access
    private static BundleInfo sInstance;
    public static BundleInfo Instance
    {
        get
        {
            if (sInstance == null)
            {

                var path = "bundleInfo";
                // Resources.Load needs an asset named bundleInfo directly inside a Resources
                // folder.
                sInstance = Resources.Load<BundleInfo>(path);

                if (sInstance == null)
                {
                    Debug.Log(path + " is missing! If you have moved it, please put it back!");
                    // Nothing is cached on failure, so every access retries the load and logs
                    // again.
                    return null;
                }


            }

            return sInstance;
        }
    }

    public string Version
    {
        get { return mVersion; }
    }

    public string Identifier
    {
        get { return mIdentifier; }
    }

    public string ProductName
    {
        get { return mProductName; }
    }

}
