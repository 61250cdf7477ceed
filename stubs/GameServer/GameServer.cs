// Stand-in for the game's HTTP server: in-memory accounts, JSON answers computed from the form and the account.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServerStub
{
	public class GameServer
	{
		public const int StartGold = 1000, MaxEnergy = 5, EnergySeconds = 600;
		public const int RetryGold = 300, EnergyChargeGold = 500, FreeCoinGold = 200, FreeCoinSeconds = 600, AdGold = 100;
		public const int UpgradeGold = 100, TankGold = 200, MaxUpgradeLevel = 10, MaxTankLevel = 3;
		public static readonly string[] TankNames = {
			"basic", "guard", "speed", "sniper", "attackspeed", "cure", "rush", "absorb", "siege", "attackbuff",
			"defensebuff", "movebuff", "rangebuff", "cooltimebuff", "attackdebuff", "defensedebuff", "movedebuff",
			"rangedebuff", "cooltimedebuff", "poisonbuff" };
		public static readonly string[] BaseNames = { "hplevel", "queuelevel" };
		public static readonly string[] SkillNames = { "coollevel", "damagelevel", "maxcountlevel" };
		public static readonly int[] MedalGoal = { 5, 50, 3 }, MedalGold = { 300, 500, 400 };
		static readonly string[] Pages = {
			"Join", "Login", "BaseInfo", "BaseLevelUp", "SkillInfo", "SkillLevelUp", "StageInfo", "TanksInfo", "TankLevelUp",
			"GameStart", "GameEnd", "EnergyCharge", "FreeCoin", "ProcAD", "Payment", "MedalInfo", "MedalReward", "GameRetry" };

		class Account
		{
			public string uid, platformId;
			public int level = 1, energy = MaxEnergy, clears, crushed, lastAct, lastStage, lastDifficulty;
			public long exp, gold = StartGold;
			public int[] tanks = new int[20], bases = { 1, 1 }, skills = { 1, 1, 1 };
			public bool[] medalTaken = new bool[3];
			public DateTime energySince = DateTime.UtcNow, freeCoinAt = DateTime.MinValue;
		}

		public bool acceptPayment;
		public List<string> errorReports = new List<string>();
		public int Port { get; private set; }

		readonly object gate = new object();
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		int nextUid = 1001;
		HttpListener listener;
		Thread thread;

		public GameServer(int port)
		{
			Port = port;
		}

		public void Start()
		{
			if (Port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			listener = null;
			thread.Join(2000);
		}

		void Loop()
		{
			var l = listener;
			while (true)
			{
				HttpListenerContext c;
				try { c = l.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(c));
			}
		}

		void Serve(HttpListenerContext c)
		{
			try
			{
				string body;
				using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
				var form = new Dictionary<string, string>();
				foreach (string pair in (body + "&" + c.Request.Url.Query.TrimStart('?')).Split('&'))
				{
					if (pair.Length == 0) continue;
					int eq = pair.IndexOf('=');
					string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
					if (!form.ContainsKey(k)) form[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
				Dictionary<string, object> answer;
				lock (gate) answer = Answer(Path.GetFileNameWithoutExtension(c.Request.Url.AbsolutePath), form);
				byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
				c.Response.ContentType = "application/json";
				c.Response.ContentLength64 = bytes.Length;
				c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			catch (Exception) { }
			finally
			{
				try { c.Response.Close(); } catch (Exception) { }
			}
		}

		static Dictionary<string, object> Reply(string result, params object[] pairs)
		{
			var d = new Dictionary<string, object> { ["result"] = result };
			for (int i = 0; i + 1 < pairs.Length; i += 2)
				d[(string)pairs[i]] = pairs[i + 1] is string || pairs[i + 1] is IList ? pairs[i + 1] : Convert.ToString(pairs[i + 1], CultureInfo.InvariantCulture);
			return d;
		}

		static Dictionary<string, object> Ok(params object[] pairs) { return Reply("success", pairs); }

		static string Text(Dictionary<string, string> f, string key)
		{
			string v;
			return f.TryGetValue(key, out v) ? v : "";
		}

		static int Int(Dictionary<string, string> f, string key, int fallback = -1)
		{
			int v;
			return int.TryParse(Text(f, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : fallback;
		}

		Dictionary<string, object> Answer(string page, Dictionary<string, string> f)
		{
			if (Array.IndexOf(Pages, page) < 0) return Reply("badrequest");
			if (page == "GameEnd" && f.ContainsKey("ErrorCode"))
			{
				errorReports.Add(f["ErrorCode"]);
				return Ok();
			}
			if (page == "Join") return Join(Text(f, "platformid"));
			Account a;
			if (!accounts.TryGetValue(Text(f, "uid"), out a)) return Reply("nouser");
			DateTime now = DateTime.UtcNow;
			RefillEnergy(a, now);
			int type = Int(f, "type");
			switch (page)
			{
				case "Login":
					return Ok("uid", a.uid, "level", a.level, "exp", a.exp, "money", a.gold, "energy", a.energy, "timeenergy", TimeEnergy(a, now));
				case "BaseInfo":
					return Ok(BaseNames[0], a.bases[0], BaseNames[1], a.bases[1], "money", a.gold);
				case "SkillInfo":
					return Ok(SkillNames[0], a.skills[0], SkillNames[1], a.skills[1], SkillNames[2], a.skills[2], "money", a.gold);
				case "BaseLevelUp":
					return LevelUp(a, a.bases, BaseNames, type);
				case "SkillLevelUp":
					return LevelUp(a, a.skills, SkillNames, type);
				case "StageInfo":
					return Ok("actid", a.lastAct, "stageid", a.lastStage, "difficulty", a.lastDifficulty, "clearcount", a.clears);
				case "TanksInfo":
					return Tanks(a);
				case "TankLevelUp":
					if (type < 0 || type >= TankNames.Length) return Reply("badrequest");
					if (a.tanks[type] >= MaxTankLevel) return Reply("maxlevel");
					if (!Spend(a, TankGold * (a.tanks[type] + 1))) return Reply("nomoney");
					a.tanks[type]++;
					return Tanks(a);
				case "GameStart":
					if (Int(f, "actid") < 0 || Int(f, "stageid") < 0) return Reply("badrequest");
					if (a.energy <= 0) return Reply("energylack", "currenergy", a.energy, "timeenergy", TimeEnergy(a, now));
					if (a.energy-- == MaxEnergy) a.energySince = now;
					return Ok("currenergy", a.energy, "timeenergy", TimeEnergy(a, now));
				case "GameEnd":
					return GameEnd(a, f, now);
				case "EnergyCharge":
					if (!Spend(a, EnergyChargeGold)) return Reply("nomoney");
					a.energy = MaxEnergy;
					a.energySince = now;
					return Ok("money", a.gold, "currenergy", a.energy, "timeenergy", TimeEnergy(a, now));
				case "FreeCoin":
					if (now < a.freeCoinAt) return Reply("toosoon", "remainfreecointime", (int)Math.Ceiling((a.freeCoinAt - now).TotalSeconds));
					a.gold += FreeCoinGold;
					a.freeCoinAt = now.AddSeconds(FreeCoinSeconds);
					return Ok("money", a.gold, "remainfreecointime", FreeCoinSeconds);
				case "ProcAD":
					a.gold += AdGold;
					return Ok("money", a.gold, "reward", AdGold);
				case "Payment":
					if (!acceptPayment) return Reply("unpaid");
					int paid = Int(f, "money");
					if (paid <= 0) return Reply("badrequest");
					a.gold += paid;
					return Ok("money", a.gold);
				case "MedalInfo":
					var list = new List<Dictionary<string, object>>();
					for (int i = 0; i < MedalGoal.Length; i++)
						list.Add(new Dictionary<string, object> {
							["mid"] = i + 1, ["finish"] = MedalState(a, i), ["maxquantity"] = MedalGoal[i],
							["quantity"] = Math.Min(MedalGoal[i], MedalCount(a, i)), ["reward"] = MedalGold[i] });
					return Ok("MedalList", list);
				case "MedalReward":
					int m = Int(f, "mid") - 1;
					if (m < 0 || m >= MedalGoal.Length) return Reply("badrequest");
					int state = MedalState(a, m);
					if (state != 1) return Reply(state == 0 ? "notearned" : "already");
					a.medalTaken[m] = true;
					a.gold += MedalGold[m];
					return Ok("money", a.gold, "reward", MedalGold[m]);
				case "GameRetry":
					if (type == 0 && !Spend(a, RetryGold)) return Reply("nomoney");
					if (type != 0 && type != 1) return Reply("badrequest");
					return Ok("money", a.gold);
			}
			return Reply("badrequest");
		}

		Dictionary<string, object> Join(string platformId)
		{
			if (platformId.Length == 0) return Reply("badrequest");
			foreach (var other in accounts.Values)
				if (other.platformId == platformId) return Reply("duplication", "uid", other.uid);
			var a = new Account { uid = (nextUid++).ToString(CultureInfo.InvariantCulture), platformId = platformId };
			accounts[a.uid] = a;
			return Ok("uid", a.uid);
		}

		Dictionary<string, object> GameEnd(Account a, Dictionary<string, string> f, DateTime now)
		{
			int act = Int(f, "actid"), stage = Int(f, "stageid"), difficulty = Int(f, "difficulty", 0), crush = Int(f, "crushtank", 0);
			int completion = Int(f, "completion");
			if (act < 0 || stage < 0 || difficulty < 0 || crush < 0 || (completion != 0 && completion != 1)) return Reply("badrequest");
			if (completion == 1)
			{
				a.exp += 10 * (stage + difficulty) + crush;
				a.gold += 50 * (stage + 1) * (difficulty + 1) + 5 * crush;
				a.clears++;
				a.crushed += crush;
				if (act > a.lastAct || (act == a.lastAct && stage > a.lastStage))
				{
					a.lastAct = act;
					a.lastStage = stage;
					a.lastDifficulty = difficulty;
				}
				else if (act == a.lastAct && stage == a.lastStage)
					a.lastDifficulty = Math.Max(a.lastDifficulty, difficulty);
				while (a.exp >= 100L * a.level)
				{
					a.exp -= 100L * a.level;
					a.level++;
				}
			}
			return Ok("level", a.level, "exp", a.exp, "money", a.gold, "currenergy", a.energy, "timeenergy", TimeEnergy(a, now));
		}

		Dictionary<string, object> LevelUp(Account a, int[] levels, string[] names, int type)
		{
			if (type < 0 || type >= levels.Length) return Reply("badrequest");
			if (levels[type] >= MaxUpgradeLevel) return Reply("maxlevel");
			if (!Spend(a, UpgradeGold * levels[type])) return Reply("nomoney");
			levels[type]++;
			return Ok("type", type, "level", levels[type], names[type], levels[type], "money", a.gold);
		}

		static Dictionary<string, object> Tanks(Account a)
		{
			var d = Ok("money", a.gold);
			for (int i = 0; i < TankNames.Length; i++) d[TankNames[i]] = a.tanks[i].ToString(CultureInfo.InvariantCulture);
			return d;
		}

		static bool Spend(Account a, long gold)
		{
			if (a.gold < gold) return false;
			a.gold -= gold;
			return true;
		}

		static void RefillEnergy(Account a, DateTime now)
		{
			if (a.energy >= MaxEnergy)
			{
				a.energySince = now;
				return;
			}
			int gained = (int)((now - a.energySince).TotalSeconds / EnergySeconds);
			if (gained <= 0) return;
			a.energy = Math.Min(MaxEnergy, a.energy + gained);
			a.energySince = a.energy >= MaxEnergy ? now : a.energySince.AddSeconds(gained * EnergySeconds);
		}

		static int TimeEnergy(Account a, DateTime now)
		{
			return Math.Max(0, EnergySeconds - (int)(now - a.energySince).TotalSeconds);
		}

		static int MedalCount(Account a, int medal)
		{
			if (medal == 0) return a.clears;
			if (medal == 1) return a.crushed;
			int unlocked = 0;
			foreach (int level in a.tanks) if (level > 0) unlocked++;
			return unlocked;
		}

		static int MedalState(Account a, int medal)
		{
			return a.medalTaken[medal] ? 2 : MedalCount(a, medal) >= MedalGoal[medal] ? 1 : 0;
		}
	}
}
