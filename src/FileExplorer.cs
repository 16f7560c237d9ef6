/*
 * Builds an in-game file browser from the folder tree under StreamingAssets/Content. GetData walks
 * it depth-first, instantiating a Resources prefab per .prefab file and filing it as picture,
 * audio or text, with a button per subfolder and a "../" button in non-root folders. Every created
 * object is parented here and starts inactive. ActiveFolder and DisableNodeFile then toggle which
 * folder's entries show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System;
using System.Linq;

public class FileExplorer : MonoBehaviour
{
    public UIPictureManager pictureManagerRef;
    public UIAudioManager audioManagerRef;
    public UITextManager textManagerRef;
    public TweenUIHelper tweenUiRef;

    /// <summary>
    /// One folder level: back holds the parent and its "../" button, folders the subfolder entries,
    /// and the three lists the file components found directly in it.
    /// </summary>
    public class NodeExplorer
    {
        public NodeData back;
        public List<NodeData> folders = new List<NodeData>();
        public List<AudioFile> audioFiles= new List<AudioFile>();
        public List<ImageFile> pictureFiles = new List<ImageFile>();
        public List<TextFile> textFiles= new List<TextFile>();
    }

    /// <summary>
    /// Pairs a node with a button; for a subfolder entry the button opens that node, and for back
    /// it is the "../" button with the parent as node.
    /// </summary>
    public struct NodeData
    {
        public NodeExplorer nodeData;
        public Button folderButton;
    }

    NodeExplorer MainNode;

    public Button _folerPrefab;

    private void Start()
    {
        MainNode = new NodeExplorer();
        // For example, .../Assets/StreamingAssets becomes .../Assets/Resources/Content/, and
        // GetData maps that back to StreamingAssets for the disk listing.
        GetData(Application.streamingAssetsPath.Replace("StreamingAssets", string.Empty) + @"Resources/Content/", MainNode, null);
        ActiveFolder(MainNode);
        SortChildren(this.gameObject);
    }

    /// <summary>
    /// GetComponentsInChildren returns the object itself and every descendant, inactive ones
    /// included; the object is removed before sorting.
    /// </summary>
    public void SortChildren(GameObject o)
    {
        List<Transform> children = o.GetComponentsInChildren<Transform>(true).ToList();
        children.Remove(o.transform);
        children.Sort(Compare);
        for (int i = 0; i < children.Count; i++)
            children[i].SetSiblingIndex(i);
    }

    /// <summary>
    /// Active objects come first, because the operands are swapped in CompareTo and true compares
    /// above false; among equal activity, higher local z comes first.
    /// </summary>
    int Compare(Transform lhs, Transform rhs)
    {
        if (lhs == rhs) return 0;
        int result = rhs.gameObject.activeInHierarchy.CompareTo(lhs.gameObject.activeInHierarchy);
        if (result != 0) return result;
        if (lhs.localPosition.z < rhs.localPosition.z) return 1;
        if (lhs.localPosition.z > rhs.localPosition.z) return -1;
        return 0;

    }

    /// <summary>
    /// Fills currentNode from one folder and recurses into its subfolders; LastNode is the parent,
    /// and the root, with LastNode null, gets no "../" button and keeps a default back.
    /// </summary>
    void GetData(string path, NodeExplorer currentNode, NodeExplorer LastNode)
    {
        var info = new DirectoryInfo(path.Replace("Resources", "StreamingAssets"));
        currentNode.back = new NodeData();
        currentNode.back.nodeData = LastNode;

        if (currentNode.back.nodeData != null)
        {
            Button back = Instantiate(_folerPrefab);
            back.transform.SetParent(transform);
            back.GetComponentInChildren<Text>().text = "../";
            back.gameObject.SetActive(false);
            currentNode.back.folderButton = back;
            // Clicking "../" shows the parent, hides this folder's entries, then hides itself,
            // which DisableNodeFile does not cover.
            back.onClick.AddListener(() =>
            {
                ActiveFolder(currentNode.back.nodeData);
            });

            back.onClick.AddListener(() =>
            {
                DisableNodeFile(currentNode);
            });

            back.onClick.AddListener(() =>
            {
                back.gameObject.SetActive(false);
            });
        }

        foreach (var fileInfo in info.GetFiles())
        {
            // Example: .../Resources/Content/Audio/song.prefab is cut to
            // Content/Audio/song.prefab, then to Content/Audio/song for Resources.Load.
            string tmpPath = path + fileInfo.Name;
            tmpPath = tmpPath.Substring(tmpPath.IndexOf("Resources"));
            tmpPath = tmpPath.Remove(0,  "Resources/".Length);
            // song.prefab.meta also contains .prefab, hence the .meta check; each listed prefab
            // needs a matching asset under a Resources folder for the load.
            if (tmpPath.Contains(".prefab") && !tmpPath.Contains(".meta"))
            {
                tmpPath = tmpPath.Replace(".prefab" , string.Empty);
                GameObject tmp = Instantiate(Resources.Load(tmpPath.Replace("StreamingAssets", "Resources"))) as GameObject;
                tmp.name = tmpPath;
                tmp.transform.SetParent(transform);
                tmp.SetActive(false);

                // The category comes from the whole relative path, so any folder or file name
                // containing Picture, Audio or Text decides it, Picture first.
                if (tmpPath.Contains("Picture"))
                {
                    if (currentNode.pictureFiles == null)
                        currentNode.pictureFiles = new List<ImageFile>();

                    // The prefab must carry ImageFile and a Button; the added listener slides the
                    // picture viewer in.
                    var newImageFile = tmp.GetComponent<ImageFile>();
                    newImageFile.PictureManagerRef = pictureManagerRef;
                    newImageFile.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        tweenUiRef.ShowLeftToRight(pictureManagerRef.GetComponent<RectTransform>());
                    });
                    currentNode.pictureFiles.Add(newImageFile);
                }
                else if (tmpPath.Contains("Audio"))
                {
                    if (currentNode.audioFiles == null)
                        currentNode.audioFiles = new List<AudioFile>();

                    var newAudioFile = tmp.GetComponent<AudioFile>();
                    newAudioFile.AudioManagerRef = audioManagerRef;
                    newAudioFile.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        tweenUiRef.ShowLeftToRight(audioManagerRef.GetComponent<RectTransform>());
                    });
                    currentNode.audioFiles.Add(newAudioFile);
                }
                else if (tmpPath.Contains("Text"))
                {
                    if (currentNode.textFiles == null)
                        currentNode.textFiles = new List<TextFile>();

                    var newTextFile = tmp.GetComponent<TextFile>();
                    newTextFile.textManagerRef = textManagerRef;
                    newTextFile.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        tweenUiRef.ShowLeftToRight(textManagerRef.GetComponent<RectTransform>());
                    });
                    currentNode.textFiles.Add(newTextFile);
                }
            }
        }

        // Subfolders are read after files; each subfolder's subtree is built before its own entry
        // button exists.
        foreach (var directoryInfo in info.GetDirectories())
        {
            NodeExplorer newNode = new NodeExplorer();
            GetData(path + directoryInfo.Name + @"/", newNode, currentNode);
            if (currentNode.folders == null)
                currentNode.folders = new List<NodeData>();
            NodeData tmp = new NodeData();
            tmp.nodeData = newNode;
            Button folder = Instantiate(_folerPrefab);
            folder.transform.SetParent(transform);
            folder.GetComponentInChildren<Text>().text = directoryInfo.Name;
            folder.gameObject.SetActive(false);
            folder.onClick.AddListener(() =>
            {
                ActiveFolder(newNode);
            });
            tmp.folderButton = folder;
            currentNode.folders.Add(tmp);
        }
    }

    /// <summary>
    /// Hides a node's subfolder buttons and file objects but not its own "../" button.
    /// </summary>
    void DisableNodeFile(NodeExplorer node)
    {
        foreach (NodeData nodFolder in node.folders)
        {
            nodFolder.folderButton.gameObject.SetActive(false);
        }

        foreach (var pic in node.pictureFiles)
        {
            pic.gameObject.SetActive(false);
        }

        foreach (var audio in node.audioFiles)
        {
            audio.gameObject.SetActive(false);
        }

        foreach (var text in node.textFiles)
        {
            text.gameObject.SetActive(false);
        }

        
    }

    /// <summary>
    /// Shows newNode's entries and "../" button and hides the parent's "../" button and entries.
    /// Going down relies on this to hide the level left behind.
    /// </summary>
    void ActiveFolder(NodeExplorer newNode)
    {
        foreach (NodeData nodFolder in newNode.folders)
        {
            nodFolder.folderButton.gameObject.SetActive(true);
        }

        if (newNode.back.nodeData != null)
        {
            newNode.back.folderButton.gameObject.SetActive(true);

            if (newNode.back.nodeData.back.nodeData != null)
            {
                newNode.back.nodeData.back.folderButton.gameObject.SetActive(false);
            }

            DisableNodeFile(newNode.back.nodeData);
        }

        foreach (var audio in newNode.audioFiles)
        {
            audio.gameObject.SetActive(true);
        }

        foreach (var pic in newNode.pictureFiles)
        {
            pic.gameObject.SetActive(true);
        }

        foreach (var text in newNode.textFiles)
        {
            text.gameObject.SetActive(true);
        }
    }
}
