/*
 * Starts the app as the device runner does, on a phone file written to a fresh temporary folder,
 * and checks the lines Phone.Screen prints. StartPhone writes that file and a contact photo,
 * Appointment builds its elements, Section cuts out the lines under one heading, and Header gives
 * an expected day heading. Phone.Start runs the queued search answers before it returns, so each
 * test reads a finished screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Device;
using Next7Days;
using Xunit;

namespace Next7Days.Tests
{
    // The app is started as the runner starts it, on a phone file written here with dates counted from today.
    public class MainPageTests
    {
        private static readonly DateTime Today = DateTime.Today;

        private static App StartPhone(string content)
        {
            // A new folder per call keeps each test's files apart, and the photo is found because
            // PhoneStore resolves picture paths against the phone file's folder.
            var folder = Directory.CreateTempSubdirectory("next7days").FullName;
            // A contact photo: the PNG header of a 2 x 3 picture.
            File.WriteAllBytes(Path.Combine(folder, "zhang.png"),
                               new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 2, 0, 0, 0, 3 });
            var file = Path.Combine(folder, "phone.xml");
            File.WriteAllText(file, string.Format("<phone>{0}</phone>", content));
            return Phone.Start(file);
        }

        private static string Appointment(string subject, DateTime start, DateTime end, string extra = "")
        {
            // The s format gives the sortable form yyyy-MM-ddTHH:mm:ss, which PhoneStore's
            // DateTime cast of the attribute reads back; extra holds optional attributes such as
            // organizer or location.
            return string.Format("<appointment subject=\"{0}\" start=\"{1:s}\" end=\"{2:s}\" {3}/>", subject, start, end, extra);
        }

        private static string[] Section(App app, string title, string next)
        {
            var lines = Phone.Screen(app).Select(l => l.Trim()).ToList();
            // With next null, TakeWhile never stops because no line is null, so the section runs
            // to the end of the screen.
            return lines.Skip(lines.IndexOf(title) + 1).TakeWhile(l => l != next).ToArray();
        }

        private static string Header(int days)
        {
            return Today.AddDays(days).ToString("D").ToUpper();
        }

        [Fact]
        public void StartsOnMainPageWithEmptyMessagesWhenThePhoneHasNoAppointments()
        {
            var app = StartPhone(string.Empty);

            Assert.Same(app.RootFrame, app.RootVisual);
            var page = Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.Equal(Visibility.Collapsed, ((ProgressBar)page.FindName("progressBar")).Visibility);
            Assert.Equal(new[] { "Tile: 查看生日 & 会议?", "未来7天", "生日", "没有生日", "会议", "没有会议" },
                         Phone.Screen(app).Select(l => l.Trim()));
        }

        [Fact]
        public void BirthdaysAreGroupedByDayWithTheContactsPhotoWhenFound()
        {
            var app = StartPhone(Appointment("Zhang San's 生日", Today.AddDays(2).AddHours(10), Today.AddDays(2).AddHours(11)) +
                                 Appointment("Li Si's 生日", Today.AddDays(1).AddHours(9), Today.AddDays(1).AddHours(10)) +
                                 Appointment("王五生日", Today.AddDays(2).AddHours(8), Today.AddDays(2).AddHours(9)) +
                                 "<contact name=\"zhang san\" picture=\"zhang.png\"/><contact name=\"Li Si\"/>");

            Assert.Equal(new[]
                         {
                             Header(1), @"Li Si's 生日 (\images\Birthday.png)", "Li Si",
                             Header(2), @"王五生日 (\images\Birthday.png)", "王五生日", "Zhang San's 生日 (photo 2x3)", "Zhang San"
                         },
                         Section(app, "生日", "会议"));
        }

        [Fact]
        public void MeetingsOfTheNextSevenDaysAreSortedUnderTheirDays()
        {
            // Far starts nine days ahead and is expected to be left out; Holiday runs midnight to
            // midnight and is expected as 全天, and Review's 14:00 to 15:30 as 1 小时 30 分钟.
            var app = StartPhone(Appointment("Standup", Today.AddDays(2).AddHours(9), Today.AddDays(2).AddHours(9).AddMinutes(45)) +
                                 Appointment("Review", Today.AddDays(1).AddHours(14), Today.AddDays(1).AddHours(15).AddMinutes(30),
                                             "organizer=\"Boss\" location=\"Room 1\"") +
                                 Appointment("Far", Today.AddDays(9).AddHours(9), Today.AddDays(9).AddHours(10)) +
                                 Appointment("Holiday", Today.AddDays(1), Today.AddDays(2)));

            Assert.Equal(new[]
                         {
                             Header(1), "全天", "Holiday",
                             Today.AddHours(14).ToString("t"), "1 小时 30 分钟", "Review", "主办方: Boss", "地点: Room 1",
                             Header(2), Today.AddHours(9).ToString("t"), "45 分钟", "Standup"
                         },
                         Section(app, "会议", null));
            Assert.Equal("没有生日", Section(app, "生日", "会议").Single());
        }
    }
}
