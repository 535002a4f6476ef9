/*
 * A MonoBehaviour whose only member is the inspector-set BoolEvent onDownloadFinish.
 */
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.Networking;

class ApkDownload : MonoBehaviour
{
    public BoolEvent onDownloadFinish;
}
