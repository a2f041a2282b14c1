/*
 * Contract for PVP content: a content type plus show and hide hooks.
 */
using UnityEngine;

public interface IPvpContent {
	PvpContentType Type{get;set;}
	void OnShow();
	void OnHide();
}
