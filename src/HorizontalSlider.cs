/*
 * Paged horizontal list of HSItem cells, each with a marker. AddItem clones hidden templates.
 * Update eases the content and a glow marker toward currentItem every frame. SwitchItem moves the
 * index and reports it through OnCurrentItemChanged. BeginFadeIn queues paused fade-ins that
 * FadeIn releases and waits on, and FadeOut hides everything including UpperPanel.
 */
using UnityEngine;
using SocialPlatforms;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class HorizontalSlider : MonoBehaviour
{
  public RectTransform content;
  public GameObject itemSource;
  public GameObject markerSource;
  public RectTransform markerGlow;
  public UIElement backButton;
  public UIElement label;
  public UIElement contentElement;
  public Text labelText;

  Vector2 pos;
  /// <summary>
  /// Replaced in Awake by the template's LayoutElement preferred width, which is the page step.
  /// </summary>
  float itemWidth=400;
  [NonSerialized]
  public List<HSItem> items = new List<HSItem>();
  List<RectTransform> markers = new List<RectTransform>();
  public int currentItem;
  public Action OnBackClickCallback;
  public Action<int> OnCurrentItemChanged;

  public void Clear()
  {
    foreach (var i in items)
      Destroy(i.gameObject);
    foreach (var i in markers)
      Destroy(i.gameObject);
    items.Clear();
    markers.Clear();
  }
  public Sprite firstItemMarker;
  public Sprite anotherItemsMarker;
  UnityEngine.UI.Image markerImage;
  void Awake()
  {
    // Templates stay hidden; AddItem activates each clone.
    itemSource.SetActive(false);
    var le = itemSource.GetComponent<LayoutElement>();
    itemWidth = le.preferredWidth;
    markerSource.SetActive(false);
    markerImage = markerGlow.GetComponent<Image>();
  }
  public void AddItem(ScriptableObject data, bool scrollToIt=false)
  {
    var go = Util.Clone(itemSource);
    go.SetActive(true);
    var item = go.GetComponent<HSItem>();
    item.Init(data);
    items.Add(item);
    var marker = Util.Clone(markerSource);
    marker.SetActive(true);
    markers.Add(marker.transform as RectTransform);
    // Without scrollToIt, currentItem keeps whatever was set before, such as a saved selection.
    if (scrollToIt)
      currentItem = items.Count - 1;
  }

  public void BeginFadeIn()
  {
    UIElement.Params p = new UIElement.Params();
    p.time = 0.5f;
    p.delay = 0f;
    p.scale = 1f;
    p.shiftX = 0;
    p.shiftY = 0;
    p.alpha = 0;
    label.FadeIn(p);
    backButton.FadeIn(p);
    p.shiftX = 400;
    p.curve = UI.data.mainMenuButtonShowCurve;
    contentElement.FadeIn(p);
    // The animations are set up now but held paused until FadeIn, so they all start together
    // later.
    label.paused = true;
    backButton.paused = true;
    contentElement.paused = true;
  }

  public IEnumerator FadeIn()
  {
    label.paused = false;
    backButton.paused = false;
    contentElement.paused = false;

    // contentElement is released but not waited on.
    while (label.isAnimating || backButton.isAnimating || UpperPanel.IsAnimating)
      yield return null;
  }

  void Update()
  {
    if (items.Count > 0)
    {
      // An index past the last marker falls back to the first item.
      if (currentItem > markers.Count - 1)
        currentItem = 0;
      var p = content.anchoredPosition;
      p.x = LinearLerpUtilites.LinearLerp(p.x, CurrentItemAnchoredPositionShift(), Time.smoothDeltaTime * 2000) ;
      content.anchoredPosition = p;

      var markerPos = markerGlow.position;
      markerPos = Vector3.Lerp(markerPos, markers[currentItem].position, Time.smoothDeltaTime * 4);
      markerGlow.position = markerPos;
      if (firstItemMarker != null)
        markerImage.sprite = currentItem == 0 ? firstItemMarker : anotherItemsMarker;
    }
  }

  float CurrentItemAnchoredPositionShift()
  {
    // Centers the current cell: with itemWidth 400 and currentItem 2, the target x is -2*400-200 =
    // -1000.
    return -currentItem * itemWidth- itemWidth / 2;
  }

  public void SwitchItem(int dir)
  {
    currentItem += dir;
    // Clamping stops paging at either end instead of wrapping.
    currentItem = Mathf.Clamp(currentItem, 0, items.Count - 1);
    // The callback fires even when the clamp left the index unchanged.
    if (OnCurrentItemChanged != null)
      OnCurrentItemChanged(currentItem);
  }
  public IEnumerator FadeOut()
  {
    // Gathered before UpperPanel.Hide so that the wait below also covers the panel's fade.
    List<UIElement> elems = transform.GetComponentsInChildren<UIElement>().ToList();
    if (UpperPanel.I != null)
    {
      elems.Add(UpperPanel.I.element);
      UpperPanel.Hide();
    }
    UIElement.Params p = new UIElement.Params();
    p.time = 0.25f;
    p.delay = 0f;
    p.scale = 1f;
    p.shiftX = 0;
    p.shiftY = 0;
    p.alpha = 0;
    label.FadeOut(p);
    backButton.FadeOut(p);
    // The content starts fading 0.15 s after the label and back button.
    p.delay = 0.15f;
    contentElement.FadeOut(p);

    while (UIElement.IsAnyAnimating(elems))
      yield return null;
  }

}
