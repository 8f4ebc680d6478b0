/*
 * Loads calendar appointments for seven days from the start of today and lays them out in two
 * panels, one for birthdays and one for all appointments. The constructor sets the app tile's back
 * text, attaches the search handler and starts an asynchronous search.
 * appointments_SearchCompleted sorts each list with AppointmentComparer and adds a date heading
 * each time the day changes. Each birthday gets a HubTile that starts its own contact search, with
 * the tile carried as search state so contacts_SearchCompleted can replace its image with the
 * contact's photo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.UserData;

namespace Next7Days
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// The page makes one search with this instance, and appointments_SearchCompleted handles
        /// its completion event.
        /// </summary>
        private Appointments appointments = new Appointments();

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // First() expects at least one active tile. The app's primary tile is the first entry,
            // and its back side gets a fixed prompt.
            var tile = ShellTile.ActiveTiles.First();
            var data = new StandardTileData() {BackContent = "查看生日 & 会议?"};
            tile.Update(data);
            // The handler is attached before SearchAsync starts, so the completion cannot be
            // missed.
            appointments.SearchCompleted += appointments_SearchCompleted;
            // Subtracting the current time of day, fractional minutes included, moves back to the
            // start of today: at 14:30:15 TotalMinutes is 870.25, and the result is 00:00 today.
            var start = DateTime.Now.Subtract(TimeSpan.FromMinutes(DateTime.Now.TimeOfDay.TotalMinutes));
            var end = start.AddDays(7);
            // At most 100 appointments come back, and no state object is passed because this is
            // the only search made with this instance.
            appointments.SearchAsync(start, end, 100, null);
        }
        void appointments_SearchCompleted(object sender, AppointmentsSearchEventArgs e)
        {
            // The completion event may arrive off the UI thread, so all list building and element
            // creation is queued onto the page's dispatcher.
            Dispatcher.BeginInvoke(() =>
                               {
                                   var appointmentCollection = new List<Appointment>();
                                   var birthDayCollection = new List<Appointment>();
                                   // Every appointment goes into the meeting list. Those whose
                                   // subject contains the birthday word are also added to the
                                   // birthday list, so they show in both panels.
                                   foreach (var appointment in e.Results)
                                   {
                                       // A null Subject throws in ToUpperInvariant, and the empty
                                       // catch then leaves that appointment out of both lists.
                                       try
                                       {
                                           var upperCaseStr = appointment.Subject.ToUpperInvariant();
                                           if (upperCaseStr.Contains("生日"))
                                               birthDayCollection.Add(appointment);
                                           appointmentCollection.Add(appointment);
                                       }
                                       catch
                                       {
                                       }    
                                   }
                                   try
                                   {
                                       // With no birthdays, the section shows only its empty
                                       // message. Otherwise the message is hidden and dated groups
                                       // are built.
                                       if (birthDayCollection.Count > 0)
                                       {
                                           NoBirthdayMessage.Visibility = Visibility.Collapsed;
                                           // Sorting by StartTime puts same-day entries next to
                                           // each other, and the day-change check below relies on
                                           // that.
                                           birthDayCollection.Sort(new AppointmentComparer());
                                           // The first heading is added before the loop, and day
                                           // holds the day of month of the group being filled.
                                           int day = birthDayCollection[0].StartTime.Day;
                                           var dateTextBlock = new TextBlock()
                                                               {
                                                                   Width = 366,
                                                                   Height = 40,
                                                                   Margin = new Thickness(10),
                                                                   Text = birthDayCollection[0].StartTime.ToString("D").ToUpper(),
                                                                   FontSize = 25
                                                               };
                                           BirthdaysWrapPanel.Children.Add(dateTextBlock);
                                           foreach (var appointment in birthDayCollection)
                                           {
                                               // A heading is added whenever the day of month
                                               // changes: entries on the 3rd, 3rd and 4th give
                                               // headings for the 3rd and the 4th. Later headings
                                               // get a 50-unit top margin to set the groups apart.
                                               if (day != appointment.StartTime.Day)
                                               {
                                                   day = appointment.StartTime.Day;
                                                   dateTextBlock = new TextBlock()
                                                                                 {
                                                                                     Width = 366,
                                                                                     Height = 40,
                                                                                     Margin = new Thickness(10, 50, 10, 0),
                                                                                     Text = appointment.StartTime.ToString("D").ToUpper(),
                                                                                     FontSize = 25 
                                                                                 };
                                                   BirthdaysWrapPanel.Children.Add(dateTextBlock);
                                               }
                                               // Each birthday has its own try, so a failure here
                                               // drops only that tile and the loop goes on.
                                               try
                                               {
                                                   var hubTile = new HubTile();
                                                   var contactName = appointment.Subject;
                                                   // The name is the subject up to its last apostrophe,
                                                   // so a subject such as Sam's Birthday becomes Sam.
                                                   // With no apostrophe, the whole subject is used.
                                                   var index = contactName.LastIndexOf("'");
                                                   if (index >= 0)
                                                       contactName = contactName.Substring(0, index);
                                                   var contacts = new Contacts();
                                                   // The HubTile is passed as the search state so
                                                   // contacts_SearchCompleted knows which tile gets the
                                                   // photo. Each birthday uses its own Contacts
                                                   // instance.
                                                   contacts.SearchAsync(contactName, FilterKind.DisplayName, hubTile);
                                                   contacts.SearchCompleted += contacts_SearchCompleted;
                                                   // The stock birthday image stays in place unless a
                                                   // matching contact's picture replaces it.
                                                   hubTile.Source = new BitmapImage(new Uri(@"\images\Birthday.png", UriKind.Relative));
                                                   hubTile.Message = appointment.Subject;
                                                   // The trimmed name is shown beside the tile, while
                                                   // the tile's message keeps the full subject.
                                                   var birthdayElement = new BirthdayViewControl(hubTile, contactName);
                                                   birthdayElement.Margin = new Thickness(10);
                                                   BirthdaysWrapPanel.Children.Add(birthdayElement);
                                               }
                                               catch
                                               {
                                               }
                                              
                                           }
                                       }
                                       else
                                           NoBirthdayMessage.Visibility = Visibility.Visible;
                                       // This list also holds the birthday appointments, so it is
                                       // empty only when the search found nothing or every subject
                                       // was null.
                                       if (appointmentCollection.Count > 0)
                                       {
                                           NoMeetingMessage.Visibility = Visibility.Collapsed;
                                           appointmentCollection.Sort(new AppointmentComparer());
                                           int day = appointmentCollection[0].StartTime.Day;
                                           var dateTextBlock = new TextBlock()
                                           {
                                               Width = 366,
                                               Height = 40,
                                               Margin = new Thickness(10),
                                               Text = appointmentCollection[0].StartTime.ToString("D").ToUpper(),
                                               FontSize = 25
                                           };
                                           MeetingsWrapPanel.Children.Add(dateTextBlock);
                                           foreach (var appointment in appointmentCollection)
                                           {
                                               // Here the heading step is inside the try too, so an
                                               // exception while building one entry skips that
                                               // entry and the later ones are still added.
                                               try
                                               {
                                                   if (day != appointment.StartTime.Day)
                                                   {
                                                       day = appointment.StartTime.Day;
                                                       dateTextBlock = new TextBlock()
                                                       {
                                                           Width = 366,
                                                           Height = 40,
                                                           Margin = new Thickness(10, 50, 10, 0),
                                                           Text = appointment.StartTime.ToString("D").ToUpper(),
                                                           FontSize = 25
                                                       };
                                                       MeetingsWrapPanel.Children.Add(dateTextBlock);
                                                   }
                                                   var appointmentElement = new AppointmentViewControl(appointment.Subject,
                                                                                                appointment.StartTime,
                                                                                                appointment.EndTime,
                                                                                                appointment.Location,
                                                                                                appointment.Organizer);
                                                   appointmentElement.Margin= new Thickness(10);
                                                   MeetingsWrapPanel.Children.Add(appointmentElement);
                                               }
                                               catch 
                                               {
                                               }
                                           }
                                       }
                                       else
                                           NoMeetingMessage.Visibility = Visibility.Visible;
                                       // The progress bar is hidden after a full build and also,
                                       // in the catch below, after any failure outside the
                                       // per-entry handlers.
                                       progressBar.Visibility = Visibility.Collapsed;
                                   }
                                   catch
                                   {
                                       progressBar.Visibility = Visibility.Collapsed;
                                   }
                               });
        }

        void contacts_SearchCompleted(object sender, ContactsSearchEventArgs e)
        {
            try
            {
                var state = e.State as HubTile;
                // First() throws when no contact matches, and the catch then leaves the tile on
                // its stock image. Only the first match's picture is used, and any error while
                // reading it is swallowed the same way.
                var contact = e.Results.First();
                if (contact != null)
                {
                    var image = new BitmapImage();
                    image.SetSource(contact.GetPicture());
                    state.Source = image;
                }
            }
            catch
            {
            }
        }
    }
}
