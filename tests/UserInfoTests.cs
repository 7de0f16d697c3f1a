/*
 * Checks that every UserInfo field saved by one instance is read back by another, how
 * ReturnTimeRemaining reports a cleared or passed return time, and that Load keeps the current
 * values when the file is missing or unreadable. The constructor deletes the file at the path a
 * new UserInfo reports, so no test sees another test's data.
 */
using System;
using System.IO;
using Xunit;

namespace WhileAwayWpf.Tests
{
    public class UserInfoTests
    {
        public UserInfoTests()
        {
            File.Delete(new UserInfo().Filename);
        }

        [Fact]
        public void WhatTheSettingsWindowSavesIsWhatTheScreensaverLoads()
        {
            // Seconds are included so the check covers the whole time and not just hours and
            // minutes.
            DateTime returnTime = new DateTime(2031, 5, 6, 14, 30, 15, DateTimeKind.Local);
            UserInfo settings = new UserInfo();
            settings.UserName = "Ann";
            settings.Message = "Out for lunch";
            settings.PhotoLocation = "/photos/holiday";
            settings.PhotosEnabled = true;
            settings.ReturnTime = returnTime;
            settings.LateMessage = "Running late";
            settings.NoReturnTimeMessage = "Not sure";
            settings.Save();

            // A separate instance, so every value it checks must have come from the file.
            UserInfo screensaver = new UserInfo();
            screensaver.Load();

            Assert.Equal("Ann", screensaver.UserName);
            Assert.Equal("Out for lunch", screensaver.Message);
            Assert.Equal("/photos/holiday", screensaver.PhotoLocation);
            Assert.True(screensaver.PhotosEnabled);
            Assert.Equal(returnTime, screensaver.ReturnTime);
            Assert.Equal("Running late", screensaver.LateMessage);
            Assert.Equal("Not sure", screensaver.NoReturnTimeMessage);
        }

        [Fact]
        public void ReturnTimeRemainingMarksNoReturnTimeAndGoesNegativeOncePassed()
        {
            UserInfo userInfo = new UserInfo();
            userInfo.ReturnTime = DateTime.Now.AddHours(1);
            userInfo.Save();
            // "I'm Back" clears the return time and saves it.
            userInfo.ReturnTime = DateTime.MinValue;
            // This second save overwrites the return time saved an hour ahead.
            userInfo.Save();

            UserInfo loaded = new UserInfo();
            loaded.Load();
            // A cleared return time loads as TimeSpan.MinValue, which marks that no return time is
            // set.
            Assert.Equal(TimeSpan.MinValue, loaded.ReturnTimeRemaining);

            // Fifteen minutes past gives a negative span that is not MinValue, so being late can
            // be told apart from having no return time.
            loaded.ReturnTime = DateTime.Now.AddMinutes(-15);
            Assert.True(loaded.ReturnTimeRemaining < TimeSpan.Zero);
            Assert.NotEqual(TimeSpan.MinValue, loaded.ReturnTimeRemaining);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not a saved user")]
        public void MissingOrUnreadableFileKeepsTheValuesItHad(string fileContent)
        {
            if (fileContent != null)
                File.WriteAllText(new UserInfo().Filename, fileContent);
            UserInfo userInfo = new UserInfo();
            userInfo.Message = "Back soon";

            userInfo.Load();

            // None of these were set here, so they must still hold the values a new UserInfo
            // starts with.
            Assert.Equal(Environment.UserName, userInfo.UserName);
            Assert.Equal("Back soon", userInfo.Message);
            Assert.False(userInfo.PhotosEnabled);
            Assert.Equal(DateTime.MinValue, userInfo.ReturnTime);
        }
    }
}
