namespace AnimationOrTween
{
	/// <summary>
	/// The direction that the tweens should play.
	/// 播放tween的方向
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, and Toggle is 0. DisableCondition repeats the same -1,
		/// 0 and 1 pairing.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// The condition used to disable the tweens.
	/// 使tween无效的条件
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// DisableAfterReverse is -1 and DisableAfterForward is 1, matching Reverse and Forward in
		/// Direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// The condition used to enable the tweens
	/// 使tween有效的条件
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// What to do when the notification system triggers.
	/// 当通知系统启动时怎么办
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// OnClick is zero, so it is the default trigger.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse
	}
}
