// Stands in for the backend's accounts: guests, phone/email accounts with SMS activation codes, OTP login, tokens, profiles, subscription packages and invite codes.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed partial class GameServer
    {
        readonly List<Account> accounts = new List<Account>();
        readonly Dictionary<string, int> tokens = new Dictionary<string, int>();
        readonly Dictionary<string, string> sentCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> liveCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly List<JObject> packages = new List<JObject>();
        readonly Random random = new Random();

        /// <summary>An account as the server keeps it.</summary>
        sealed class Account
        {
            public int Id, InvitedBy;
            public string Username, Nickname, Phone, Email, Password, GuestDeviceId, GameKey, FcmId, FcmDevice, Provider, CloudSave;
            public bool Guest, Verified;
            /// <summary>A guest upgrade waiting for its code: the address, password and nickname given.</summary>
            public string UpgradeAddress, UpgradePassword, UpgradeNickname;
            public readonly HashSet<int> Packages = new HashSet<int>();
            public readonly Dictionary<string, long> Sources = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
            /// <summary>Keyed "eventId|Name"; eventId "null" for the player's own.</summary>
            public readonly Dictionary<string, JToken> Parameters = new Dictionary<string, JToken>();
            public readonly Dictionary<int, int> EventClubs = new Dictionary<int, int>();
            public readonly List<string> Purchases = new List<string>();
            public readonly List<string> SourceLog = new List<string>();
        }

        /// <summary>A snapshot of one account for tests: profile, balances, parameters ("Name" or "eventId/Name" to JSON), friends, purchases.</summary>
        public sealed class UserInfo
        {
            public int Id, InvitedBy;
            public string Username, Nickname, Phone, Email, FcmId, Provider, CloudSave;
            public bool Guest, Verified, HavePackage;
            public Dictionary<string, long> Balances;
            public Dictionary<string, string> Parameters;
            public Dictionary<int, int> EventClubs;
            public List<int> Friends;
            public List<string> Purchases;
        }

        #region Public API
        /// <summary>Snapshots of every account, in creation order.</summary>
        public IReadOnlyList<UserInfo> Users { get { lock (gate) return accounts.Select(Snapshot).ToList(); } }

        /// <summary>A snapshot of the account with this id, or null.</summary>
        public UserInfo User(int id) { lock (gate) { Account u = accounts.Find(x => x.Id == id); return u == null ? null : Snapshot(u); } }

        /// <summary>The last code "sent by SMS" to this phone or email (activation, reset, OTP, subscription), or null.</summary>
        public string LastCodeFor(string phoneOrEmail)
        {
            string code;
            lock (gate) return sentCodes.TryGetValue(phoneOrEmail.Trim(), out code) ? code : null;
        }

        /// <summary>Creates a verified account (another player, for a test) and returns its id and a token for it.</summary>
        public int AddUser(string nickname, string phone, out string token)
        {
            lock (gate)
            {
                Account u = NewUser(nickname);
                u.Phone = phone;
                u.Verified = true;
                token = IssueToken(u);
                return u.Id;
            }
        }

        /// <summary>Adds subscription packages (Package's fields: Id, Title, SKU, JoinCode...); CanBuy is answered per user.</summary>
        public void AddPackage(string json) { lock (gate) packages.AddRange(Objects(json)); }

        /// <summary>Subscribes the account to the package, as a subscription bought earlier would.</summary>
        public void Subscribe(int userId, int packageId) { lock (gate) accounts.Find(x => x.Id == userId).Packages.Add(packageId); }
        #endregion

        void AccountRoutes()
        {
            core["user/guestlogin"] = GuestLogin;
            core["user/recoverguest"] = RecoverGuest;
            core["user/me"] = c => c.User == null ? Unauthorized() : Ok(Model(c.User));
            core["user/register"] = Register;
            core["user/verify"] = Verify;
            core["user/login"] = Login;
            core["user/upgradeguest"] = UpgradeGuest;
            core["user/verifyguest"] = VerifyGuest;
            core["user/resetpassword"] = ResetPassword;
            core["user/makeready"] = MakeReady;
            core["user/updateprofile"] = UpdateProfile;
            core["user/resendregistercode"] = ResendRegisterCode;
            core["user/resendguestcode"] = c => c.User == null ? Unauthorized() : c.User.UpgradeAddress == null || c.User.UpgradeAddress != c.Address() ? Fail(404, "No upgrade waits for this address") : Ok(null, SendCode(c.Address()));
            core["otp/requestcode"] = RequestOtp;
            core["centralize/otprequest"] = RequestOtp;
            core["otp/confrimcode"] = ConfirmOtp;
            core["subscribepackage/getall"] = c => Paged(c, packages.Select(p => PackageModel(p, c.User)), int.MaxValue);
            core["subscribepackage/join"] = JoinPackage;
            core["subscribepackage/joinverify"] = JoinVerify;
            core["subscribepackage/cancel"] = CancelPackage;
            core["campaign/setmyinvitecode"] = SetInviteCode;
            core["campaign/getinvitedusercount"] = c => c.User == null ? Unauthorized() : Ok(accounts.Count(u => u.InvitedBy == c.User.Id).ToString());
        }

        #region Users and tokens
        Account NewUser(string nickname)
        {
            var u = new Account { Id = accounts.Count + 1, Nickname = string.IsNullOrWhiteSpace(nickname) ? "Guest" : nickname };
            u.Username = "u" + u.Id;
            accounts.Add(u);
            return u;
        }

        string IssueToken(Account u)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = u.Id;
            return token;
        }

        Account UserOfToken(string token)
        {
            int id;
            return token != null && tokens.TryGetValue(token.Trim(), out id) ? accounts.Find(u => u.Id == id) : null;
        }

        Account UserOfAddress(string address)
        {
            return address == null ? null : accounts.Find(u => address.Equals(u.Phone) || address.Equals(u.Email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The UserModel the client reads (SecretKey only when a login issues one).</summary>
        static JObject Model(Account u, string token = null)
        {
            var model = new JObject { ["Id"] = u.Id, ["Nickname"] = u.Nickname, ["Username"] = u.Username, ["HavePackage"] = u.Packages.Count > 0 };
            if (token != null) model["SecretKey"] = token;
            return model;
        }

        UserInfo Snapshot(Account u)
        {
            return new UserInfo
            {
                Id = u.Id, InvitedBy = u.InvitedBy, Username = u.Username, Nickname = u.Nickname, Phone = u.Phone, Email = u.Email, FcmId = u.FcmId,
                Provider = u.Provider, CloudSave = u.CloudSave, Guest = u.Guest, Verified = u.Verified, HavePackage = u.Packages.Count > 0,
                Balances = new Dictionary<string, long>(u.Sources, StringComparer.OrdinalIgnoreCase),
                Parameters = u.Parameters.ToDictionary(p => p.Key.StartsWith("null|") ? p.Key.Substring(5) : p.Key.Replace('|', '/'), p => p.Value.ToString(Formatting.None)),
                EventClubs = new Dictionary<int, int>(u.EventClubs),
                Friends = links.Where(l => l.State == 1 && (l.From == u.Id || l.To == u.Id)).Select(l => l.From == u.Id ? l.To : l.From).ToList(),
                Purchases = u.Purchases.ToList()
            };
        }

        /// <summary>"Sends" an SMS: keeps the code as the address's last and prints it to the log, where the player reads it.</summary>
        string SendCode(string address)
        {
            string code = random.Next(10000, 100000).ToString();
            sentCodes[address] = code;
            liveCodes[address] = code;
            Log("SMS to " + address + ": your code is " + code);
            return "Code sent to " + address;
        }

        /// <summary>True once for the live code of this address.</summary>
        bool TakeCode(string address, string code)
        {
            string live;
            if (address == null || code == null || !liveCodes.TryGetValue(address, out live) || live != code.Trim()) return false;
            liveCodes.Remove(address);
            return true;
        }
        #endregion

        #region Login flows
        /// <summary>A new guest account every time (recoverguest finds the old one).</summary>
        Reply GuestLogin(Call c)
        {
            Account u = NewUser(c.Text("Nickname"));
            u.Guest = true;
            u.GuestDeviceId = c.Text("GuestDeviceId");
            u.GameKey = c.Text("GameKey");
            return Ok(Model(u, IssueToken(u)));
        }

        /// <summary>A token for the latest account still a guest of this device and game; 404 when there is none.</summary>
        Reply RecoverGuest(Call c)
        {
            string device = c.Text("GuestDeviceId"), game = c.Text("GameKey");
            Account u = accounts.LastOrDefault(x => x.Guest && device != null && x.GuestDeviceId == device && x.GameKey == game);
            return u == null ? Fail(404, "No guest account for this device") : Ok(IssueToken(u));
        }

        /// <summary>A new address gets an unverified account and an activation code; a verified one is refused with 400.</summary>
        Reply Register(Call c)
        {
            string address = c.Address();
            if (string.IsNullOrEmpty(address)) return Fail(400, "Phone or email is required");
            Account u = UserOfAddress(address);
            if (u != null && u.Verified) return Fail(400, "This account is already registered");
            if (u == null)
            {
                u = NewUser(c.Text("Nickname"));
                if (address.Contains("@")) u.Email = address;
                else u.Phone = address;
            }
            else if (!string.IsNullOrWhiteSpace(c.Text("Nickname"))) u.Nickname = c.Text("Nickname");
            u.Password = c.Text("Password");
            u.GameKey = c.Text("GameKey");
            return Ok(Model(u), SendCode(address));
        }

        Reply Verify(Call c)
        {
            string address = c.Address();
            Account u = UserOfAddress(address);
            if (u == null) return Fail(404, "No account for " + address);
            if (!TakeCode(address, c.Text("ActivitionCode"))) return Fail(400, "The code is wrong");
            u.Verified = true;
            return Ok(Model(u, IssueToken(u)));
        }

        /// <summary>By password; the code of a reset is the new password, and logging in with it proves the address.</summary>
        Reply Login(Call c)
        {
            string address = c.Address();
            Account u = UserOfAddress(address);
            if (u == null) return Fail(404, "No account for " + address);
            string password = c.Text("Password");
            if (password == null || password != u.Password) return Fail(401, "Wrong password");
            if (!u.Verified)
            {
                if (!TakeCode(address, password)) return Fail(403, "The account is not verified");
                u.Verified = true;
            }
            return Ok(Model(u, IssueToken(u)));
        }

        /// <summary>Sends a code that becomes the account's new password.</summary>
        Reply ResetPassword(Call c)
        {
            string address = c.Address();
            Account u = UserOfAddress(address);
            if (u == null) return Fail(404, "No account for " + address);
            string message = SendCode(address);
            u.Password = liveCodes[address];
            return Ok(null, message);
        }

        Reply ResendRegisterCode(Call c)
        {
            Account u = UserOfAddress(c.Address());
            return u == null || u.Verified ? Fail(404, "No registration waits for this address") : Ok(null, SendCode(c.Address()));
        }

        /// <summary>An unknown phone gets a ready (verified) account and a token; a known one is refused with 400 (the client then resets the password).</summary>
        Reply MakeReady(Call c)
        {
            string phone = c.Text("Phone");
            if (string.IsNullOrWhiteSpace(phone)) return Fail(400, "Phone is required");
            phone = phone.Trim();
            if (UserOfAddress(phone) != null) return Fail(400, "This account already exists");
            Account u = NewUser(null);
            u.Phone = phone;
            u.Password = c.Text("Password");
            u.GameKey = c.Text("GameKey");
            u.Verified = true;
            return Ok(Model(u, IssueToken(u)));
        }

        Reply RequestOtp(Call c)
        {
            string phone = c.Text("Phone");
            return string.IsNullOrWhiteSpace(phone) ? Fail(400, "Phone is required") : Ok(null, SendCode(phone.Trim()));
        }

        /// <summary>The right code logs the phone's account in, creating it the first time.</summary>
        Reply ConfirmOtp(Call c)
        {
            string phone = c.Text("Phone") == null ? null : c.Text("Phone").Trim();
            if (!TakeCode(phone, c.Text("Code"))) return Fail(400, "The code is wrong");
            Account u = UserOfAddress(phone);
            if (u == null)
            {
                u = NewUser(null);
                u.Phone = phone;
            }
            u.Verified = true;
            return Ok(Model(u, IssueToken(u)));
        }

        /// <summary>The caller (a guest) asks to become the given address's account; a code goes to the address.</summary>
        Reply UpgradeGuest(Call c)
        {
            if (c.User == null) return Unauthorized();
            if (!c.User.Guest) return Fail(400, "Only a guest can be upgraded");
            string address = c.Address();
            if (string.IsNullOrEmpty(address)) return Fail(400, "Phone or email is required");
            Account owner = UserOfAddress(address);
            if (owner != null && owner != c.User && owner.Verified) return Fail(400, "This account is already registered");
            c.User.UpgradeAddress = address;
            c.User.UpgradePassword = c.Text("Password");
            c.User.UpgradeNickname = c.Text("Nickname");
            return Ok(null, SendCode(address));
        }

        Reply VerifyGuest(Call c)
        {
            string address = c.Address();
            Account u = c.User ?? accounts.Find(x => x.Guest && x.UpgradeAddress == address);
            if (u == null || u.UpgradeAddress == null || u.UpgradeAddress != address) return Fail(404, "No upgrade waits for this address");
            if (!TakeCode(address, c.Text("ActivitionCode"))) return Fail(400, "The code is wrong");
            Account stale = UserOfAddress(address);
            if (stale != null && stale != u)
            {
                if (stale.Verified) return Fail(400, "This account is already registered");
                stale.Phone = stale.Email = null;
            }
            if (address.Contains("@")) u.Email = address;
            else u.Phone = address;
            u.Password = u.UpgradePassword;
            if (!string.IsNullOrWhiteSpace(u.UpgradeNickname)) u.Nickname = u.UpgradeNickname;
            u.Guest = false;
            u.Verified = true;
            u.UpgradeAddress = u.UpgradePassword = u.UpgradeNickname = null;
            return Ok(Model(u));
        }

        Reply UpdateProfile(Call c)
        {
            if (c.User == null) return Unauthorized();
            string old = c.Text("OldPassword");
            if (old != null)
            {
                if (old != c.User.Password) return Fail(400, "The old password is wrong");
                c.User.Password = c.Text("Password");
            }
            if (!string.IsNullOrWhiteSpace(c.Text("Nickname"))) c.User.Nickname = c.Text("Nickname");
            return Ok(Model(c.User));
        }
        #endregion

        #region Subscription packages
        static JObject PackageModel(JObject package, Account u)
        {
            var model = (JObject)package.DeepClone();
            model["CanBuy"] = u == null || !u.Packages.Contains((int)FieldLong(package, "Id"));
            return model;
        }

        JObject Package(Call c)
        {
            int? id = c.Int("SubscribePackageId");
            string sku = c.Text("SKU");
            return packages.Find(p => id.HasValue ? FieldLong(p, "Id") == id.Value : sku != null && sku.Equals((string)Field(p, "SKU"), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Starts a subscription: the package's code goes by SMS to the user's phone (joinverify with Phone and Code ends it).</summary>
        Reply JoinPackage(Call c)
        {
            if (c.User == null) return Unauthorized();
            if (Package(c) == null) return Fail(404, "No such package");
            if (c.User.Packages.Contains(c.Int("SubscribePackageId") ?? 0)) return Fail(400, "Already subscribed");
            return string.IsNullOrEmpty(c.User.Phone) ? Fail(400, "The account has no phone") : Ok(null, SendCode(c.User.Phone));
        }

        /// <summary>With SKU and SKUToken: a store order the billing registered subscribes the caller (data: the package id). With Phone and Code: the SMS code does.</summary>
        Reply JoinVerify(Call c)
        {
            JObject package = Package(c);
            if (c.Text("SKU") != null)
            {
                if (c.User == null) return Unauthorized();
                if (package == null) return Fail(404, "No package with this SKU");
                if (!TakeStoreOrder(c.Text("SKU"), c.Text("SKUToken"))) return Fail(403, "The purchase is not verified");
                c.User.Packages.Add((int)FieldLong(package, "Id"));
                return Ok((int)FieldLong(package, "Id"));
            }
            string phone = c.Text("Phone") == null ? null : c.Text("Phone").Trim();
            Account u = c.User ?? UserOfAddress(phone);
            if (u == null) return Unauthorized();
            if (package == null) return Fail(404, "No such package");
            if (!TakeCode(phone, c.Text("Code"))) return Fail(400, "The code is wrong");
            u.Packages.Add((int)FieldLong(package, "Id"));
            return Ok(Model(u));
        }

        Reply CancelPackage(Call c)
        {
            if (c.User == null) return Unauthorized();
            JObject package = Package(c);
            if (package == null) return Fail(404, "No such package");
            return c.User.Packages.Remove((int)FieldLong(package, "Id")) ? Ok(null, "Subscription cancelled") : Fail(404, "Not subscribed");
        }
        #endregion

        /// <summary>An invite code is the inviter's Username; each account may give one, not its own.</summary>
        Reply SetInviteCode(Call c)
        {
            if (c.User == null) return Unauthorized();
            string code = c.Text("inviteCode");
            Account inviter = code == null ? null : accounts.Find(u => code.Trim().Equals(u.Username, StringComparison.OrdinalIgnoreCase));
            if (inviter == null || inviter == c.User) return Fail(400, "The invite code is not valid");
            if (c.User.InvitedBy != 0) return Fail(400, "An invite code was already given");
            c.User.InvitedBy = inviter.Id;
            return Ok(null, "Invite code saved");
        }
    }
}
