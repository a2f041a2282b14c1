/*
 * Shows, hides and animates named scene objects, and starts or stops effects, through methods that
 * each take one string. Objects are found with GameObject.Find and cached by name, and every
 * method quietly does nothing when the name does not resolve. Model animation uses the legacy
 * Animation component. The base "stand" clip is kept on layer 0 under every other clip, and all
 * clips on a shown model run at half speed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SceneAnim : MonoBehaviour {

	public const string BASE_ANIM_NAME = "stand";
	public const float ANIM_BASE_SPEED = 0.5f;
	public const float ANIM_FADE_TIME = 0.1f;
	public Color rimColor = new Color(0f, 0.6f, 0.9f);
	/// <summary>
	/// Only found objects are cached, so a missing name is searched for again on every call.
	/// GameObject.Find skips inactive objects, so a hidden model can be shown again only if its
	/// first lookup happened while it was active.
	/// </summary>
	private Dictionary<string, GameObject> cacheDict = new Dictionary<string, GameObject>(64);

	private GameObject GetObj(string name) {
		GameObject obj = null;
		if (cacheDict.TryGetValue(name, out obj)) {
			return obj;
		}
		obj = GameObject.Find(name);
		if (obj != null) {
			cacheDict.Add(name, obj);
		}
		return obj;
	}

	//显示模型并播放动画
	public void show_model(string modelName) {
		GameObject obj = GetObj(modelName);
		if (obj == null) {
			return;
		}

		if (obj.animation == null) {
			return;
		}

		obj.SetActive(true);
		// Every other clip is put on layer 1 so it overrides "stand" while it plays, and "stand"
		// returns as the base once it ends. CrossFadeQueued with PlayNow begins the 0.1 s fade at
		// once.
		foreach(AnimationState state in obj.animation) {
			if (state.name == SceneAnim.BASE_ANIM_NAME) {
				state.layer = 0;
				obj.animation.CrossFadeQueued(SceneAnim.BASE_ANIM_NAME, 
                              SceneAnim.ANIM_FADE_TIME, QueueMode.PlayNow);
			}
			else {
				state.layer = 1;
			}
			state.speed = SceneAnim.ANIM_BASE_SPEED;
		}
	}

	//隐藏模型
	public void hide_model(string modelName) {
		GameObject obj = GetObj(modelName);
		if (obj == null) {
			return;
		}

		obj.SetActive( false );
	}

	//循环播放模型动画
	public void play_model_anim(string modelNameAndAnimName) {
		// Example: "hero attack", "hero,attack" and "hero, attack" all yield ["hero","attack"],
		// since empty entries are removed. A string with one token or three tokens is ignored.
		string[] arr = modelNameAndAnimName.Split(new char[]{' ', ','}, 
		                                          StringSplitOptions.RemoveEmptyEntries);
		if (arr.Length != 2) {
			return;
		}

		string modelName = arr[0];
		string animName = arr[1];

		GameObject obj = GetObj(modelName);
		if (obj == null) {
			return;
		}

		if (obj.animation == null) {
			return;
		}

		// The clip name is matched against the object's clips first, so an unknown clip name does
		// nothing.
		foreach(AnimationState state in obj.animation) {
			if (state.name == animName) {
				obj.animation.CrossFadeQueued(animName, 
                  SceneAnim.ANIM_FADE_TIME, QueueMode.PlayNow);
				break;
			}
		}
	}

	//停止某个动画
	public void stop_model_anim(string modelNameAndAnimName) {
		string[] arr = modelNameAndAnimName.Split(new char[]{' ', ','}, 
		                                          StringSplitOptions.RemoveEmptyEntries);
		if (arr.Length != 2) {
			return;
		}

		string modelName = arr[0];
		string animName = arr[1];

		GameObject obj = GetObj(modelName);
		if (obj == null) {
			return;
		}

		if (obj.animation == null) {
			return;
		}

		// Stops only a clip that exists on the model. Other clips keep playing.
		foreach(AnimationState state in obj.animation) {
			if (state.name == animName) {
				obj.animation.Stop(animName);
				break;
			}
		}
	}

	//显示特效
	public void play_effect(string effectName) {
		GameObject obj = GetObj(effectName);
		if (obj == null) {
			return;
		}

		// GetComponentsInChildren includes the object itself, but by default only active
		// components.
		ParticleSystem[] particleArr = obj.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem v in particleArr) {
			v.Play();
		}

		Animation[] animationArr = obj.GetComponentsInChildren<Animation>();
		foreach (Animation v in animationArr) {
			v.Play();
		}
	}

	//关闭特效
	public void stop_effect(string effectName) {
		GameObject obj = GetObj(effectName);
		if (obj == null) {
			return;
		}

		// Mirrors play_effect, stopping each active particle system and Animation under the
		// object.
		ParticleSystem[] particleArr = obj.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem v in particleArr) {
			v.Stop();
		}
		
		Animation[] animationArr = obj.GetComponentsInChildren<Animation>();
		foreach (Animation v in animationArr) {
			v.Stop();
		}
	}
}
