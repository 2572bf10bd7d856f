// Stand-in for TouchKit, the gesture kit, which can't be had here: a pan recognizer fed by the
// host with one touch that begins, moves and ends.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct TKRect {
	public float x, y, width, height;
	public TKRect(float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
	public bool contains(Vector2 point) {
		return point.x >= x && point.x <= x + width && point.y >= y && point.y <= y + height;
	}
	public override string ToString() { return "[TKRect] x: " + x + ", y: " + y + ", w: " + width + ", h: " + height; }
}

// Recognized only when the touch began inside boundaryFrame; each move reports the movement since
// the last, and the end completes it.
public class TKPanRecognizer {
	public TKRect? boundaryFrame;
	public Vector2 deltaTranslation;
	public event Action<TKPanRecognizer> gestureRecognizedEvent;
	public event Action<TKPanRecognizer> gestureCompleteEvent;
	bool tracking;
	Vector2 lastPoint;

	internal void began(Vector2 point) {
		tracking = boundaryFrame == null || boundaryFrame.Value.contains(point);
		lastPoint = point;
	}
	internal void moved(Vector2 point) {
		if(!tracking)
			return;
		deltaTranslation = point - lastPoint;
		lastPoint = point;
		if(gestureRecognizedEvent != null)
			gestureRecognizedEvent(this);
	}
	internal void ended() {
		if(tracking && gestureCompleteEvent != null)
			gestureCompleteEvent(this);
		tracking = false;
	}
}

public static class TouchKit {
	static List<TKPanRecognizer> recognizers = new List<TKPanRecognizer>();

	public static void addGestureRecognizer(TKPanRecognizer recognizer) { recognizers.Add(recognizer); }

	// Host: drops every recognizer, for a new scene.
	public static void removeAllGestureRecognizers() { recognizers.Clear(); }

	// Host: one touch, in screen points.
	public static void touchBegan(Vector2 point) { foreach(TKPanRecognizer r in recognizers) r.began(point); }
	public static void touchMoved(Vector2 point) { foreach(TKPanRecognizer r in recognizers) r.moved(point); }
	public static void touchEnded() { foreach(TKPanRecognizer r in recognizers) r.ended(); }
}
