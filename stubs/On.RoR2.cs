// Stand-in for the game's hook events (On.RoR2): a handler added to one of these wraps the game's
// method and is given the original, as the hook generator's events do; the last added runs first.
using System;

namespace On.RoR2
{
	internal static class HookChain
	{
		internal static O Wrap<H, O>(H hooks, O orig, Func<H, O, O> bind) where H : Delegate
		{
			if (hooks != null)
			{
				foreach (H hook in hooks.GetInvocationList())
				{
					orig = bind(hook, orig);
				}
			}
			return orig;
		}
	}

	public static class PreGameController
	{
		public delegate void orig_OnEnable(global::RoR2.PreGameController self);
		public delegate void hook_OnEnable(orig_OnEnable orig, global::RoR2.PreGameController self);

		public static event hook_OnEnable OnEnable;

		internal static orig_OnEnable WrapOnEnable(orig_OnEnable orig) => HookChain.Wrap(OnEnable, orig, (hook, next) => self => hook(next, self));

		internal static void Reset() => OnEnable = null;
	}

	public static class Run
	{
		public delegate void orig_Start(global::RoR2.Run self);
		public delegate void hook_Start(orig_Start orig, global::RoR2.Run self);
		public delegate void orig_OnClientGameOver(global::RoR2.Run self, global::RoR2.RunReport runReport);
		public delegate void hook_OnClientGameOver(orig_OnClientGameOver orig, global::RoR2.Run self, global::RoR2.RunReport runReport);

		public static event hook_Start Start;
		public static event hook_OnClientGameOver OnClientGameOver;

		internal static orig_Start WrapStart(orig_Start orig) => HookChain.Wrap(Start, orig, (hook, next) => self => hook(next, self));

		internal static orig_OnClientGameOver WrapOnClientGameOver(orig_OnClientGameOver orig) => HookChain.Wrap(OnClientGameOver, orig, (hook, next) => (self, runReport) => hook(next, self, runReport));

		internal static void Reset()
		{
			Start = null;
			OnClientGameOver = null;
		}
	}
}
