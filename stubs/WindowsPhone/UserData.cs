// Stand-in of the Windows Phone 8 calendar and contacts (Microsoft.Phone.UserData): only the types and members that src/ calls.
// They answer from the phone's own data, which PhoneStore reads from a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Microsoft.Phone.UserData
{
    public class Appointments
    {
        public event EventHandler<AppointmentsSearchEventArgs> SearchCompleted;

        // The appointments that overlap start to end; the answer comes later on the UI thread, never inside the call.
        public void SearchAsync(DateTime start, DateTime end, int maximumItems, object state)
        {
            // The state argument is ignored here, while the phone's appointment search hands it
            // back in the event arguments.
            var results = PhoneStore.Appointments.Where(a => a.StartTime < end && a.EndTime > start).Take(maximumItems).ToList();
            Dispatcher.UIThread.BeginInvoke(() =>
            {
                if (SearchCompleted != null)
                    SearchCompleted(this, new AppointmentsSearchEventArgs { Results = results });
            });
        }
    }

    public class AppointmentsSearchEventArgs : EventArgs
    {
        public IEnumerable<Appointment> Results { get; internal set; }
    }

    public class Appointment
    {
        public string Subject { get; internal set; }

        public DateTime StartTime { get; internal set; }

        public DateTime EndTime { get; internal set; }

        public string Location { get; internal set; }

        public Attendee Organizer { get; internal set; }
    }

    public class Attendee
    {
        public string DisplayName { get; internal set; }
    }

    public enum FilterKind
    {
        DisplayName
    }

    public class Contacts
    {
        public event EventHandler<ContactsSearchEventArgs> SearchCompleted;

        // The contacts whose name begins with the filter, case ignored; the answer comes later on the UI thread.
        public void SearchAsync(string filter, FilterKind filterKind, object state)
        {
            var results = PhoneStore.Contacts.Where(c => c.DisplayName.StartsWith(filter, StringComparison.OrdinalIgnoreCase)).ToList();
            Dispatcher.UIThread.BeginInvoke(() =>
            {
                if (SearchCompleted != null)
                    SearchCompleted(this, new ContactsSearchEventArgs { Results = results, State = state });
            });
        }
    }

    public class ContactsSearchEventArgs : EventArgs
    {
        public IEnumerable<Contact> Results { get; internal set; }

        public object State { get; internal set; }
    }

    public class Contact
    {
        internal string PicturePath;

        public string DisplayName { get; internal set; }

        public Stream GetPicture()
        {
            return PicturePath == null ? null : File.OpenRead(PicturePath);
        }
    }

    // Not a phone API: the stand-in phone's calendar and contacts, read from
    // <phone><appointment subject start end location organizer/><contact name picture/></phone>.
    public static class PhoneStore
    {
        internal static List<Appointment> Appointments = new List<Appointment>();

        internal static List<Contact> Contacts = new List<Contact>();

        public static void Load(string file)
        {
            var phone = XElement.Load(file);
            var folder = Path.GetDirectoryName(Path.GetFullPath(file));
            Appointments = phone.Elements("appointment").Select(a => new Appointment
            {
                Subject = (string)a.Attribute("subject"),
                StartTime = (DateTime)a.Attribute("start"),
                EndTime = (DateTime)a.Attribute("end"),
                Location = (string)a.Attribute("location"),
                Organizer = a.Attribute("organizer") == null ? null : new Attendee { DisplayName = a.Attribute("organizer").Value }
            }).ToList();
            Contacts = phone.Elements("contact").Select(c => new Contact
            {
                DisplayName = (string)c.Attribute("name"),
                PicturePath = c.Attribute("picture") == null ? null : Path.Combine(folder, c.Attribute("picture").Value)
            }).ToList();
        }
    }
}
