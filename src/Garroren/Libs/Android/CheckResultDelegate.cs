/*
 * Delegate receiving a permission string and a Boolean result, returning nothing.
 */
namespace Garroren.Libs.Android
{
	using System;

	public delegate void CheckResultDelegate(String permission, Boolean value);
}
