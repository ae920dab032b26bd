/*
 * A content control with its own default style that merges the shared AlarmCenterTheme resources
 * into each instance; DoAttach is an empty virtual hook for subclasses.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using AlarmCenter.Core;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
	[TemplatePart(Name = "UserContentPresenter", Type = typeof(ContentPresenter))]
	public class GWUserContentControl : ContentControl
	{
		static GWUserContentControl() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GWUserContentControl),
			                                                   new FrameworkPropertyMetadata(typeof(GWUserContentControl)));
		}

		public GWUserContentControl()
		{
			Resources.MergedDictionaries.Add(AlarmCenterTheme.ThemeResources);
		}
		
		public virtual void DoAttach(object var)
		{
		}
	}
}
