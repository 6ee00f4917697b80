// Stand-in for the BepInEx loader and R2API: the plug-in's base class, the attributes that describe
// it, and the loader's root folder, which the program that loads the plug-in sets.
using System;
using UnityEngine;

namespace BepInEx
{
	public class BaseUnityPlugin : MonoBehaviour
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public BepInPlugin(string GUID, string Name, string Version)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class BepInDependency : Attribute
	{
		public BepInDependency(string DependencyGUID)
		{
		}
	}

	public static class Paths
	{
		public static string BepInExRootPath;
	}
}

namespace R2API.Utils
{
	[AttributeUsage(AttributeTargets.Class)]
	public class R2APISubmoduleDependency : Attribute
	{
		public R2APISubmoduleDependency(params string[] submodules)
		{
		}
	}
}
