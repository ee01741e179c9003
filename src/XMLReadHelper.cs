/*
 * Loads XML files from StreamingAssets/XML in coroutines and turns them into game data. LoadXML
 * fetches and parses a file and hands the document to a callback. ReadXmlToNodeList walks a chain
 * of element names and returns the children of the last one. The InitInfos overloads turn each
 * child element into a dialogue line in a LinesReader, or into animation or audio entries grouped
 * by element name. Results exist only after the coroutine has finished loading.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class XMLReadHelper
{
    /// <summary>
    /// Entries from the data/CharacterAnimation section are appended to the caller's dictionary, so
    /// repeated loads add to the existing lists.
    /// </summary>
    public static IEnumerator LoadAnimationFormXML (string XMLName, Dictionary<string, List<CharacterAnimationInfo>> Infos, UnityEngine.Events.UnityAction[] animationList)
    {
        if (Infos == null) {
            yield return 0;
        }
        yield return LoadXML (XMLName, (XmlDocument xmlDoc) => {
            XmlNodeList xmlList = ReadXmlToNodeList (xmlDoc, "data", "CharacterAnimation");
            InitInfos (xmlList, Infos, animationList);
        });
    }

    static void InitInfos (XmlNodeList xmlList, Dictionary<string, List<CharacterAudioInfo>> Infos, UnityEngine.Events.UnityAction[] audioList)
    {
        foreach (XmlElement xmlE in xmlList) {
            string Name = xmlE.Name;
            if (!Infos.ContainsKey (Name)) {
                Infos.Add (Name, new List<CharacterAudioInfo> ());
            }
            string Animation = xmlE.GetAttribute ("Animation");
            string Audio = xmlE.GetAttribute ("Audio");

            CharacterAudioInfo info = new CharacterAudioInfo ();
            info.animation = Animation;
            // An Audio value longer than six characters has its first seven characters dropped and
            // the rest split on '/'. A shorter value is a 1-based index, so "2" selects
            // audioList[1].
            if (Audio.Length > 6) {
                string tmpAudio = Audio.Substring (7);
                string[] tmpAudios = tmpAudio.Split ('/');
                info.InitAnimationAction (audioList, tmpAudios);
            } else {
                info.audioAction = new UnityEngine.Events.UnityAction[] { audioList [int.Parse (Audio) - 1] };
            }
            Infos [Name].Add (info);
        }
    }

    static void InitInfos (XmlNodeList xmlList, Dictionary<string, List<CharacterAnimationInfo>> Infos, UnityEngine.Events.UnityAction[] animationList)
    {
        foreach (XmlElement xmlE in xmlList) {
            string Name = xmlE.Name;
            if (!Infos.ContainsKey (Name)) {
                Infos.Add (Name, new List<CharacterAnimationInfo> ());
            }
            string lv = xmlE.GetAttribute ("Lv");
            string tool = xmlE.GetAttribute ("Tool");
            string otherNum = xmlE.GetAttribute ("OtherNum");
            string AnimationNum = xmlE.GetAttribute ("AnimationNum");
            CharacterAnimationInfo info = new CharacterAnimationInfo ();
            info.lvIndex = int.Parse (lv);
            info.toolIndex = int.Parse (tool);
            info.otherIndex = int.Parse (otherNum);
            // AnimationNum uses the same rule as Audio: longer than six characters means the text
            // after the seventh character is split on '/', otherwise it is a 1-based index, so "1"
            // gives animationList[0].
            if (AnimationNum.Length > 6) {
                string tmpAnimation = AnimationNum.Substring (7);
                string[] tmpAnimations = tmpAnimation.Split ('/');
                info.InitAnimationAction (animationList, tmpAnimations);
            } else {
                info.animationAction = new UnityEngine.Events.UnityAction[1] { animationList [int.Parse (AnimationNum) - 1] };
            }
            Infos [Name].Add (info);
        }
    }

    static IEnumerator LoadXML (string textName, UnityEngine.Events.UnityAction<XmlDocument> cb)
    {
        string path = "";
        if (Application.platform == RuntimePlatform.Android) {
            path = Application.streamingAssetsPath + "/XML/" + textName + ".xml";
            Debug.Log (path);
        } else {
            path = "file://" + Application.streamingAssetsPath + "/XML/" + textName + ".xml";
            Debug.Log (path);
        }
        WWW www = new WWW (path);
        while (!www.isDone) {
            Debug.Log ("Getting GetXML");
            yield return www;
        }
        XmlDocument xmlDoc = new XmlDocument ();
        // Clearing the resolver stops the parser from fetching external DTDs or entities.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml (www.text);
        // The callback runs before the WWW is disposed and gets the parsed document, not the raw
        // download.
        cb (xmlDoc);
        www.Dispose ();
    }

    /// <summary>
    /// Each name after the first is searched beneath the node found before it, so ("data", "Lines")
    /// returns the children of the Lines element under data. An empty path returns null.
    /// </summary>
    static XmlNodeList ReadXmlToNodeList (XmlDocument xmlDoc, params string[] path)
    {
        if (path.Length == 0) {
            return null;
        }
        XmlNode node = xmlDoc.SelectSingleNode (path [0]);
        for (int i = 1; i < path.Length; i++) {
            node = node.SelectSingleNode (path [i]);
            Debug.Log (node);
        }
        return node.ChildNodes;
    }

    static void InitInfos (XmlNodeList xmlList, LinesReader reader)
    {
        // One list is reused for every element. audio1 and then audio2 are collected, copied out
        // by ToArray, and the list is cleared, so this order decides which clip plays first.
        List<string> audioName = new List<string> ();
        foreach (System.Xml.XmlElement xmlE in xmlList) {
            string tag = xmlE.Name;
            string index = tag.Substring (5);


            string tmpAudio = xmlE.GetAttribute ("audio1");
            if (!string.IsNullOrEmpty (tmpAudio)) {
                audioName.Add (tmpAudio);
            }

            tmpAudio = xmlE.GetAttribute ("audio2");
            if (!string.IsNullOrEmpty (tmpAudio)) {
                audioName.Add (tmpAudio);
            }

            reader.SetLines (int.Parse (index), xmlE.GetAttribute ("text"), audioName.ToArray ());
            audioName.Clear ();
        }
    }

    /// <summary>
    /// 读取对话的xml文件
    /// </summary>
    /// <returns>The lines of xml.</returns>
    /// <param name="xmlName">Xml name.</param>
    /// <param name="onComplete">On complete.</param>
    public static IEnumerator ReadLinesOfXml (string xmlName, UnityEngine.Events.UnityAction<LinesReader> onComplete)
    {
        // onComplete receives the reader only after every line is stored, and only once the
        // coroutine is run, for example with StartCoroutine.
        LinesReader reader = new LinesReader ();
        yield return LoadXML (xmlName, (XmlDocument xmlDoc) => {
            XmlNodeList xmlList = ReadXmlToNodeList (xmlDoc, "data", "Lines");
            InitInfos (xmlList, reader);
            onComplete (reader);
        });
    }
}
