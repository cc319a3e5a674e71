using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestSupport;

/// <summary>
/// Touch, scrollers and trays: colouring a canvas, scrolling and snapping a list, a tray's items
/// reaching its listener, then the rules they rest on.
/// </summary>
public class TouchScrollTests
{
	#region Helpers
	/// <summary>
	/// Records what an item controller hands on.
	/// </summary>
	private class SelectionRecorder : ItemManager
	{
		public List<string> Snapped = new List<string>();
		public List<string> Tapped = new List<string>();
		public int Cancelled;

		protected override void OnItemSnap(ScrollDataItem dataItem) { Snapped.Add(dataItem.ItemId); }
		protected override void OnItemTouchTap(ItemContainer itemContainer) { Tapped.Add(itemContainer.m_ItemId); }
		protected override void OnItemTouchCancel(ItemContainer itemContainer) { Cancelled++; }
	}

	/// <summary>
	/// Records what a tray tells its listener.
	/// </summary>
	private class TrayListener : ITrayListener
	{
		public List<string> Events = new List<string>();

		public void OnItemTouchTap(string trayName, ItemContainer itemContainer) { Events.Add("tap " + trayName + " " + itemContainer.m_ItemId); }
		public void OnItemTouchDrag(string trayName, ItemContainer itemContainer) { Events.Add("drag " + trayName + " " + itemContainer.m_ItemId); }
		public void OnItemTouchDrop(string trayName, ItemContainer itemContainer) { Events.Add("drop " + trayName + " " + itemContainer.m_ItemId); }
		public void OnTrayItemSelected(string trayName, ScrollDataItem dataItem) { Events.Add("selected " + trayName + " " + dataItem.ItemId); }
	}

	private static Vector3 ToScreen(float worldX, float worldY)
	{
		return new Vector3(worldX + 512f, worldY + 384f, 0f);
	}

	/// <summary>
	/// Presses the mouse at one world point, moves it in even steps (one a frame) to another and
	/// releases it there.
	/// </summary>
	private static void Drag(Vector2 from, Vector2 to, int steps)
	{
		EngineHost.SetMouse(ToScreen(from.x, from.y), true);
		EngineHost.RunFrame();
		for (int i = 1; i <= steps; i++)
		{
			Vector2 point = Vector2.Lerp(from, to, (float)i / steps);
			EngineHost.SetMouse(ToScreen(point.x, point.y), true);
			EngineHost.RunFrame();
		}
		EngineHost.SetMouse(ToScreen(to.x, to.y), false);
		EngineHost.RunFrame();
	}

	private static ColoringStepScrollDataItem MakePastille(string id, string color, string brushType, string brushScale)
	{
		StepScrollData.ScrollItemData data = new StepScrollData.ScrollItemData();
		data.m_ItemId = id;
		data.m_Attributes["color"] = color;
		data.m_Attributes["brushType"] = brushType;
		data.m_Attributes["brushScale"] = brushScale;
		ColoringStepScrollDataItem pastille = new GameObject(id).AddComponent<ColoringStepScrollDataItem>();
		pastille.LoadData(data);
		return pastille;
	}

	/// <summary>
	/// A colouring canvas 200 world units square at the origin (512 canvas pixels wide).
	/// </summary>
	private static ColoringCanvas MakeCanvas()
	{
		GameObject canvasObject = new GameObject("Canvas");
		Mesh quad = new Mesh();
		quad.vertices = new Vector3[] { new Vector3(-100f, -100f, 0f), new Vector3(100f, -100f, 0f), new Vector3(-100f, 100f, 0f), new Vector3(100f, 100f, 0f) };
		quad.RecalculateBounds();
		canvasObject.AddComponent<MeshFilter>().sharedMesh = quad;
		canvasObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Transparent"));
		canvasObject.AddComponent<BoxCollider>().size = new Vector3(200f, 200f, 1f);
		ColoringCanvas canvas = canvasObject.AddComponent<ColoringCanvas>();
		EngineHost.RunFrame();
		return canvas;
	}

	/// <summary>
	/// A horizontal scroller of six items ("Item0".."Item5") with five containers 100 wide and 20
	/// apart, centred on x = 0, with clipping points at -70 and 70 so that the end items rest at
	/// the centre, with its touch area and a recorder.
	/// </summary>
	private static ScrollItemController MakeScroller(bool loopable, out SelectionRecorder recorder)
	{
		GameObject root = new GameObject("Menu");

		GameObject dataObject = new GameObject("ScrollData");
		dataObject.transform.parent = root.transform;
		for (int i = 0; i < 6; i++)
		{
			GameObject itemObject = new GameObject("Item" + i);
			itemObject.transform.parent = dataObject.transform;
			itemObject.AddComponent<ScrollDataItem>().ItemId = "Item" + i;
		}
		ScrollData scrollData = dataObject.AddComponent<ScrollData>();

		GameObject scrollerObject = new GameObject("Scroller");
		scrollerObject.transform.parent = root.transform;
		MainMenuScrollItemController scroller = scrollerObject.AddComponent<MainMenuScrollItemController>();
		SetField(scroller, "m_ScrollData", scrollData);
		SetField(scroller, "m_IsLoopable", loopable);
		SetField(scroller, "m_ItemContainerSize", new Vector3(100f, 100f, 1f));
		SetField(scroller, "m_PaddingPerItem", 20f);
		SetField(scroller, "m_BeginClippingPoint", MakePoint("Begin", -70f, scrollerObject.transform));
		SetField(scroller, "m_EndClippingPoint", MakePoint("End", 70f, scrollerObject.transform));
		SetField(scroller, "m_CenterPoint", MakePoint("Center", 0f, scrollerObject.transform));

		GameObject touchArea = new GameObject("TouchArea");
		touchArea.transform.parent = scrollerObject.transform;
		touchArea.transform.position = new Vector3(0f, 0f, 1f);
		touchArea.AddComponent<BoxCollider>().size = new Vector3(700f, 200f, 1f);
		touchArea.AddComponent<ScrollTouchController>();

		recorder = root.AddComponent<SelectionRecorder>();
		EngineHost.RunFrame();
		return scroller;
	}

	private static Transform MakePoint(string name, float x, Transform parent)
	{
		GameObject point = new GameObject(name);
		point.transform.parent = parent;
		point.transform.position = new Vector3(x, 0f, 0f);
		return point.transform;
	}

	/// <summary>
	/// The world x of the container showing this item.
	/// </summary>
	private static float ContainerX(ScrollItemController scroller, string itemId)
	{
		foreach (GameObject container in scroller.ItemContainers)
		{
			if (container.GetComponent<ItemContainer>().m_ItemId == itemId)
			{
				return container.transform.position.x;
			}
		}
		throw new System.InvalidOperationException(itemId + " is not shown");
	}

	/// <summary>
	/// The main menu's set-up: one-slide behaviour to snap, then the scale-and-move behaviour.
	/// </summary>
	private static void SnapLikeMainMenu(ScrollItemController scroller, string itemId)
	{
		scroller.ScrollBehaviour = new OneSlideScrollBehaviour(scroller);
		scroller.SnapToItem(itemId);
		scroller.VelocityThreshold = 500f;
		scroller.ScrollThreshold = 0.05f;
		scroller.ScrollBehaviour = new ScaleAndMoveScrollBehaviour(scroller, 400);
	}
	#endregion

	#region Jobs
	[Fact]
	public void Colouring_DragPaintsTheChosenColourAndTheEraserTakesItOut()
	{
		EngineHost.Reset();
		MakeCamera();
		ColoringCanvas canvas = MakeCanvas();

		canvas.OnPastilleChanged(MakePastille("Red", "FF0000", "LINE", "8"));
		Drag(new Vector2(-80f, 0f), new Vector2(80f, 0f), 8);

		Color painted = canvas.CanvasTexture.GetPixel(256, 256);
		Assert.Equal(1f, painted.r, 3);
		Assert.Equal(0f, painted.g, 3);
		Assert.Equal(1f, painted.a, 3);
		Assert.Equal(0f, canvas.CanvasTexture.GetPixel(256, 450).a, 3);

		canvas.OnPastilleChanged(MakePastille("Eraser", "FFFFFF", "ERASER", "8"));
		Drag(new Vector2(-80f, 0f), new Vector2(80f, 0f), 8);

		Assert.Equal(0f, canvas.CanvasTexture.GetPixel(256, 256).a, 3);
	}

	[Fact]
	public void Scroller_DragScrollsTheItemsAndTheReleaseSnapsToOneAndHandsItOn()
	{
		EngineHost.Reset();
		MakeCamera();
		SelectionRecorder recorder;
		ScrollItemController scroller = MakeScroller(false, out recorder);
		SnapLikeMainMenu(scroller, "Item0");
		Assert.Equal(0f, ContainerX(scroller, "Item0"), 2);

		// A slow drag of 150 to the left, 10 a frame.
		EngineHost.SetMouse(ToScreen(0f, 0f), true);
		EngineHost.RunFrame();
		for (int i = 1; i <= 15; i++)
		{
			EngineHost.SetMouse(ToScreen(-10f * i, 0f), true);
			EngineHost.RunFrame();
		}
		Assert.True(scroller.IsScrolling);
		Assert.Equal(-30f, ContainerX(scroller, "Item1"), 2);
		Assert.Equal(1, recorder.Cancelled);

		EngineHost.SetMouse(ToScreen(-150f, 0f), false);
		EngineHost.RunFrames(30);

		Assert.False(scroller.IsScrolling);
		Assert.Equal(0f, ContainerX(scroller, "Item1"), 2);
		Assert.Equal("Item1", scroller.GetSelectedComponent().ItemId);
		Assert.Equal(new List<string> { "Item1" }, recorder.Snapped);
		Assert.Empty(recorder.Tapped);
	}

	[Fact]
	public void Tray_ItemsComeFromTheTrayDataAndTapDragAndDropReachTheListener()
	{
		EngineHost.Reset();
		MakeCamera();
		Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
		parser.LoadXml("<Tray trayName=\"ItemSelection\"><ScrollData ID=\"Acc\"><Item id=\"Hat\"/><Item id=\"Scarf\"/><Item id=\"Boots\"/></ScrollData></Tray>");
		TrayData trayData = new TrayData(parser.ToXml());

		// The tray's parts as its prefab holds them: data controller, scroller and touch area.
		GameObject trayObject = new GameObject("Tray");
		GameObject dataObject = new GameObject("TrayData");
		dataObject.transform.parent = trayObject.transform;
		TrayDataController trayDataController = dataObject.AddComponent<TrayDataController>();
		GameObject scrollerObject = new GameObject("Scroller");
		scrollerObject.transform.parent = dataObject.transform;
		ScrollItemController scroller = scrollerObject.AddComponent<ScrollItemController>();
		SetField(scroller, "m_ItemContainerSize", new Vector3(100f, 100f, 1f));
		SetField(scroller, "m_PaddingPerItem", 20f);
		SetField(scroller, "m_ItemsDraggable", true);
		SetField(scroller, "m_BeginClippingPoint", MakePoint("Begin", -180f, scrollerObject.transform));
		SetField(scroller, "m_EndClippingPoint", MakePoint("End", 180f, scrollerObject.transform));
		GameObject touchArea = new GameObject("TouchArea");
		touchArea.transform.parent = scrollerObject.transform;
		touchArea.transform.position = new Vector3(0f, 0f, 1f);
		touchArea.AddComponent<BoxCollider>().size = new Vector3(400f, 120f, 1f);
		SetField(trayDataController, "m_ScrollItemController", scroller);
		SetField(trayDataController, "m_ScrollTouchController", touchArea.AddComponent<ScrollTouchController>());
		TrayController tray = trayObject.AddComponent<TrayController>();
		SetField(tray, "m_TrayDataController", trayDataController);
		EngineHost.RunFrame();

		TrayListener listener = new TrayListener();
		tray.InitTray(trayData);
		tray.TrayListener = listener;
		EngineHost.RunFrame();

		// The items of the data, first one resting one padding inside the begin point.
		Assert.Equal(new List<string> { "Hat", "Scarf", "Boots" }, tray.ScrollData.ComponentList.ConvertAll(item => item.ItemId));
		Assert.Equal(-110f, ContainerX(scroller, "Hat"), 2);

		// A tap on Scarf, then Boots dragged up out of the tray and dropped.
		Drag(new Vector2(10f, 0f), new Vector2(10f, 0f), 0);
		Drag(new Vector2(130f, 0f), new Vector2(130f, 150f), 5);

		Assert.Equal("tap ItemSelection Scarf", listener.Events[0]);
		Assert.Equal("drag ItemSelection Boots", listener.Events[1]);
		Assert.Equal("drop ItemSelection Boots", listener.Events[listener.Events.Count - 1]);
		Assert.DoesNotContain("tap ItemSelection Boots", listener.Events);
		Assert.False(tray.ScrollData.GetScrollDataItemItemByItemId("Scarf").ItemIsHighlighted);
		Assert.True(tray.ScrollData.GetScrollDataItemItemByItemId("Boots").ItemIsHighlighted);
		Assert.False(scroller.IsScrolling);
	}
	#endregion

	#region Rules
	[Fact]
	public void SnapTarget_ASlowReleaseGoesToTheNearestItemAndAFastSwipeOneSlideOnly()
	{
		EngineHost.Reset();
		MakeCamera();
		SelectionRecorder recorder;
		ScrollItemController scroller = MakeScroller(false, out recorder);
		SnapLikeMainMenu(scroller, "Item0");

		// 250 slowly: Item2 ends nearest the centre.
		Drag(new Vector2(0f, 0f), new Vector2(-250f, 0f), 25);
		EngineHost.RunFrames(30);
		Assert.Equal("Item2", scroller.GetSelectedComponent().ItemId);

		// 250 fast from Item2: one slide, to Item3, though Item4 ends nearest.
		Drag(new Vector2(0f, 0f), new Vector2(-250f, 0f), 2);
		EngineHost.RunFrames(30);
		Assert.Equal("Item3", scroller.GetSelectedComponent().ItemId);
		Assert.Equal(0f, ContainerX(scroller, "Item3"), 2);
		Assert.Equal(new List<string> { "Item2", "Item3" }, recorder.Snapped);
	}

	[Fact]
	public void OneSlideScroller_ALoopingListWrapsAroundAndAnOtherStopsAtItsEnds()
	{
		EngineHost.Reset();
		MakeCamera();
		SelectionRecorder recorder;
		ScrollItemController looping = MakeScroller(true, out recorder);
		looping.SnapToItem("Item5");

		// The shorter way from Item5 to Item0 is one step forward, past the end of the data.
		looping.ScrollTo(2000f, "Item0");
		EngineHost.RunFrames(10);
		Assert.Equal("Item0", looping.GetSelectedComponent().ItemId);
		Assert.Equal(0f, ContainerX(looping, "Item0"), 2);
		Assert.Equal(-120f, ContainerX(looping, "Item5"), 2);
		Assert.Equal(120f, ContainerX(looping, "Item1"), 2);

		EngineHost.Reset();
		MakeCamera();
		ScrollItemController bounded = MakeScroller(false, out recorder);
		bounded.SnapToItem("Item0");

		// Dragging towards items before the first one moves nothing past the first item's place.
		Drag(new Vector2(0f, 0f), new Vector2(200f, 0f), 20);
		EngineHost.RunFrames(30);
		Assert.Equal("Item0", bounded.GetSelectedComponent().ItemId);
		Assert.Equal(0f, ContainerX(bounded, "Item0"), 2);
	}

	[Fact]
	public void BrushModes_DrawLaysTheColourOverAndEraseTakesTheBrushOpacityOut()
	{
		EngineHost.Reset();
		MakeCamera();
		ColoringCanvas canvas = MakeCanvas();
		Texture2D halfBrush = new Texture2D(4, 4);
		Color[] half = new Color[16];
		for (int i = 0; i < half.Length; i++)
		{
			half[i] = new Color(1f, 1f, 1f, 0.5f);
		}
		halfBrush.SetPixels(half);
		halfBrush.Apply();

		canvas.OnPastilleChanged(MakePastille("Red", "FF0000", "LINE", "8"));
		Drag(new Vector2(0f, 0f), new Vector2(0f, 0f), 0);

		// A half-opaque blue stamp over red.
		ColoringStepScrollDataItem blue = MakePastille("Blue", "0000FF", "LINE", "8");
		canvas.OnPastilleChanged(blue);
		canvas.BrushTexture = halfBrush;
		Drag(new Vector2(0f, 0f), new Vector2(0f, 0f), 0);
		Color mixed = canvas.CanvasTexture.GetPixel(256, 256);
		Assert.Equal(0.5f, mixed.r, 2);
		Assert.Equal(0.5f, mixed.b, 2);
		Assert.Equal(1f, mixed.a, 2);

		// The eraser is white and erases; a half-opaque eraser halves the paint.
		canvas.OnPastilleChanged(MakePastille("Eraser", "00FF00", "ERASER", "8"));
		Assert.Equal(TouchableCanvas.eBrushMode.ERASE, canvas.BrushMode);
		Assert.Equal(Color.white, canvas.BrushColor);
		canvas.BrushTexture = halfBrush;
		Drag(new Vector2(0f, 0f), new Vector2(0f, 0f), 0);
		Assert.Equal(0.5f, canvas.CanvasTexture.GetPixel(256, 256).a, 2);

		// Any other brush type draws again.
		canvas.OnPastilleChanged(MakePastille("Glitter", "00FF00", "GLITTER", "8"));
		Assert.Equal(TouchableCanvas.eBrushMode.DRAW, canvas.BrushMode);
	}

	[Fact]
	public void StaticSlots_WhenCleared_GiveBackTheDataItemsShownThemselves()
	{
		EngineHost.Reset();
		GameObject dataObject = new GameObject("ScrollData");
		ScrollDataItem card = AddChild<ScrollDataItem>("Card", dataObject.transform);
		ScrollData scrollData = dataObject.AddComponent<ScrollData>();
		GameObject slotsObject = new GameObject("Slots");
		slotsObject.SetActive(false);
		StaticItemController slots = slotsObject.AddComponent<StaticItemController>();
		StaticItemContainer slot = MakeButton<StaticItemContainer>("Slot", slotsObject.transform, Vector2.zero);
		SetField(slots, "m_StaticItemContainers", new List<GameObject> { slot.gameObject });
		slots.ScrollData = scrollData;
		slotsObject.SetActive(true);

		// The card has no display object of its own: it goes into the slot itself.
		slots.UpdateAllContainerImages();
		Assert.Same(slot.transform, card.transform.parent);
		slots.ClearScrollController();
		Assert.Same(dataObject.transform, card.transform.parent);
		Assert.False(card.gameObject.activeSelf);
	}

	[Fact]
	public void TouchManager_CancelledAndIgnoredTouchesEndTheStroke()
	{
		EngineHost.Reset();
		MakeCamera();
		ColoringCanvas canvas = MakeCanvas();
		canvas.OnPastilleChanged(MakePastille("Red", "FF0000", "LINE", "8"));

		// Cancelled mid-stroke: nothing more is painted, even though the finger moves on.
		EngineHost.SetMouse(ToScreen(-80f, 0f), true);
		EngineHost.RunFrame();
		TouchManager.Instance.CancelAllTouches();
		EngineHost.SetMouse(ToScreen(80f, 0f), true);
		EngineHost.RunFrame();
		EngineHost.SetMouse(ToScreen(80f, 0f), false);
		EngineHost.RunFrame();
		Assert.Equal(1f, canvas.CanvasTexture.GetPixel(51, 256).a, 3);
		Assert.Equal(0f, canvas.CanvasTexture.GetPixel(256, 256).a, 3);

		// While touches are not handled, a touch paints nothing.
		TouchManager.Instance.IsHandlingTouches = false;
		Drag(new Vector2(0f, 50f), new Vector2(0f, 80f), 3);
		Assert.Equal(0f, canvas.CanvasTexture.GetPixel(256, 384).a, 3);
	}
	#endregion
}
