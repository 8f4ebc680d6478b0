/*
 * Places the given HubTile in the back panel and shows the given name in the text beside it.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Next7Days
{
	public partial class BirthdayViewControl : UserControl
	{
    
        public BirthdayViewControl(HubTile tile, string name)
		{
			InitializeComponent();
            BackPanel.Children.Add(tile);
            NameText.Text = name;
		}
	}
}
