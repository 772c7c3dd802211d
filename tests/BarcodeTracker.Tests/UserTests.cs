using System.Linq;
using BarcodeTracker.Bus;
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;
using Xunit;

namespace BarcodeTracker.Tests
{
    /// <summary>
    /// Login as FrmLogin checks it and user management as FrmUsers does it.
    /// </summary>
    public class UserTests
    {
        private readonly SoftUserBus userBus;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh database
        /// copy.
        /// </summary>
        public UserTests()
        {
            TestDb.FreshLite();
            userBus = new SoftUserBus();
        }

        [Fact]
        public void Login_SeededAdminVerifies_WrongPasswordAndUnknownNameDoNot()
        {
            Assert.True(userBus.IsExists("admin"));
            SoftUser user = userBus.GetByName("admin");
            Assert.Equal(1, user.UserId);
            Assert.Equal("admin", user.Role);
            Assert.True(PasswordStorage.VerifyPassword("admin", user.UserPass));
            // Verification is case-sensitive: a different-case password must fail.
            Assert.False(PasswordStorage.VerifyPassword("Admin", user.UserPass));
            Assert.False(userBus.IsExists("nobody"));
        }

        [Fact]
        public void Users_AddEditDelete()
        {
            userBus.Insert(new SoftUser { UserName = "lan", UserPass = PasswordStorage.CreateHash("old-pass"), Role = "user" });
            Assert.True(userBus.IsExists("lan"));
            SoftUser added = userBus.GetByName("lan");

            // Update stores the newly supplied hash, so the old password must stop verifying.
            userBus.Update(new SoftUser { UserId = added.UserId, UserName = "lan", UserPass = PasswordStorage.CreateHash("new-pass"), Role = "admin" });
            SoftUser edited = userBus.GetSingleId(added.UserId);
            Assert.Equal("admin", edited.Role);
            Assert.True(PasswordStorage.VerifyPassword("new-pass", edited.UserPass));
            Assert.False(PasswordStorage.VerifyPassword("old-pass", edited.UserPass));

            userBus.Delete(added.UserId);
            Assert.False(userBus.IsExists("lan"));
            // This equality holds only because the database was fresh: the seeded admin is the
            // only other user.
            Assert.Equal(new[] { "admin" }, userBus.GetAll().Select(u => u.UserName));
        }

        [Fact]
        public void CreateHash_SaltsEachHash()
        {
            string first = PasswordStorage.CreateHash("same");
            string second = PasswordStorage.CreateHash("same");
            // Each hash gets its own salt, so equal passwords give different strings that still
            // verify.
            Assert.NotEqual(first, second);
            Assert.True(PasswordStorage.VerifyPassword("same", second));
        }
    }
}
