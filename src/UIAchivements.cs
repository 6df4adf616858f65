using UnityEngine;
using Prime31;
using UnityEngine.UI;
using System;

public class UIAchivements : MonoBehaviour {

    public static UIAchivements I;
    public GameObject sourceItem;
    public UIElement backButton;
    [NonSerialized]
    public UIElement upperPanel;
    public Action OnBackClickCallback;

    void Awake()
    {
        I = this;

        gameObject.SetActive(false);
    }

    void Start () 
    {
	    // create
	    foreach (var x in UI.data.achivements)
	    {
            GameObject go = Util.Clone(sourceItem);
            go.SetActive(true);
		    UIAchItem ach = go.GetComponent<UIAchItem>();
		    ach.Init(x);
	    }

	    Util.Destroy(sourceItem);
	}

    public void Close()
    {
        Util.Destroy(gameObject);
        // Assumes upperPanel was assigned from code; it is not serialized, so a null value throws
        // here.
        Util.Destroy(upperPanel.gameObject);
    }
	
	void Update () {
	
	}
}
