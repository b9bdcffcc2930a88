/*
 * Contract for objects that handle a back press, given the callback object that raised it.
 */
using Android.App;
using Android.Views;
using AndroidX.Activity;
using AndroidX.Lifecycle;
using MeltaRo;
using System.Diagnostics.CodeAnalysis;

namespace MeltaRo
{
	internal interface IHandleOnBackPressed
	{
		void HandleOnBackPressed(MyOnBackPressedCallback sender);
	}
}
