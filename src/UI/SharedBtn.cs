/*
 * Shares a screenshot when the attached Button is clicked: Start hooks the click, OnDestroy
 * unhooks it, and each click runs a capture coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
public class SharedBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(OnClick);	
	}

    void OnDestroy()
    {
        GetComponent<Button>().onClick.RemoveListener(OnClick);	
    }

    void OnClick()
    {
        StartCoroutine(ShareScreenshot());
    }
	
    IEnumerator ShareScreenshot()
    {
        // Reading pixels must wait until rendering ends so the capture holds the finished frame;
        // the texture is destroyed right after the share call.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        UM_ShareUtility.ShareMedia(string.Empty,"#WarBoxes",tex);
        Destroy(tex);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
}
