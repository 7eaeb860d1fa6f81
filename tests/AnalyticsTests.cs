/*
 * Captures the game's tracking requests with an HttpListener on a free loopback port, which the
 * rawplotURL setting points to. A background loop adds each request's raw URL to a blocking queue
 * and answers the request at once. Next takes one URL and splits its query into a lookup by key,
 * so tests check parameters by name. Tests call Next in the order they expect requests; any extra
 * request stays in the queue, where Assert.Empty sees it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Rawplot tracking requests, as a local endpoint receives them.</summary>
public class AnalyticsTests : Online
{
	readonly HttpListener http = new HttpListener();
	readonly BlockingCollection<string> received = new BlockingCollection<string>();

	public AnalyticsTests()
	{
		// Port 0 makes the OS pick a free port; the probe stops straight away so that the
		// HttpListener can bind the same port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		http.Prefixes.Add(url);
		http.Start();
		// Loops for the life of the listener; after Dispose closes it, GetContextAsync throws and
		// the task ends.
		Task.Run(async () => { while (true) { var c = await http.GetContextAsync(); received.Add(c.Request.RawUrl); c.Response.Close(); } });
		Setting("rawplotURL", url);
	}

	public override void Dispose()
	{
		// Closing the listener before base disposal frees its port and ends the receive loop.
		http.Close();
		base.Dispose();
	}

	ILookup<string, string> Next()
	{
		// Gives the game up to 100 frames to send; after that, TryTake waits up to 5 seconds more
		// before failing with "no request".
		for (int i = 0; i < 100 && received.Count == 0; i++) Wait(Frame);
		Assert.True(received.TryTake(out string url, 5000), "no request");
		// "/?ca=1&in=1" gives ca → 1 and in → 1. Values stay percent-encoded, which the escaping
		// test checks.
		return url.Split('?')[1].Split('&').Select(p => p.Split('=')).ToLookup(p => p[0], p => p[1]);
	}

	[Fact]
	public void EachSessionTracksAView()
	{
		Boot();
		ILookup<string, string> view = Next();
		// The first request after boot is the session's view. It carries the client and session
		// ids, and px10 is 0 here and 1 in the next session.
		Assert.Equal(new[] { "1", "1", SessionHandler.clientId, SessionHandler.sessionId, "0" }, new[] { "ca", "in", "us", "se", "px10" }.Select(k => view[k].Single()));
		// A pause followed by a resume starts a new session, which sends its own view with a new
		// session id.
		EngineHost.SetPaused(true);
		EngineHost.SetPaused(false);
		ILookup<string, string> next = Next();
		Assert.NotEqual(view["se"].Single(), next["se"].Single());
		Assert.Equal(new[] { "1", SessionHandler.sessionId, "1" }, new[] { "in", "se", "px10" }.Select(k => next[k].Single()));
		// Only the two views were sent.
		Assert.Empty(received);
	}

	[Fact]
	public void OnlyValidEnabledItemsSentEscaped()
	{
		Boot();
		Next();
		// Registers an expansion for "{car}", so text parameters are expanded before they are
		// escaped.
		ReflectiveStrings.Add("{car}", () => "Ice Cream");
		// These four calls must send nothing: a negative campaign, a disabled item, tracking
		// turned off in the settings, and no network. The next request is therefore campaign 2.
		Rawplot.Track(new RawplotItem { campaignID = -1, interactionID = 5 });
		Rawplot.Track(new RawplotItem { campaignID = 1, interactionID = 5, enabled = false });
		GameSettings.instance.definition.rawplotEnabled = false;
		Rawplot.Track(new RawplotItem { campaignID = 1, interactionID = 5 });
		GameSettings.instance.definition.rawplotEnabled = true;
		Application.internetReachability = NetworkReachability.NotReachable;
		Rawplot.Track(new RawplotItem { campaignID = 1, interactionID = 5 });
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Rawplot.Track(new RawplotItem { campaignID = 2, interactionID = 9, stringParamOne = "my {car}", intParamFour = "{car}s" });
		ILookup<string, string> sent = Next();
		// Spaces arrive as %20; px1 and px9 carry stringParamOne and intParamFour after "{car}" is
		// expanded.
		Assert.Equal(new[] { "2", "9", "my%20Ice%20Cream", "Ice%20Creams", "0", "1" }, new[] { "ca", "in", "px1", "px9", "px6", "px10" }.Select(k => sent[k].Single()));
	}

	[Fact]
	public void FirstClickAndImpressionTracked()
	{
		Boot();
		Next();
		// With a tracking button on the more-games button, the first tap sends interaction 7. The
		// second tap sends nothing, so the next request is the view (1) sent on resume.
		Find<MenuWindow>().moreGamesButton.gameObject.AddComponent<RawplotButton>().name = "BuyUpgrade";
		Wait(Frame);
		Tap("MoreGamesButton");
		Assert.Equal("7", Next()["in"].Single());
		Tap("MoreGamesButton");
		EngineHost.SetPaused(false);
		Assert.Equal("1", Next()["in"].Single());
		// Reaching the upgrades screen sends interaction 8.
		Tap("PlayButton");
		Wait(1);
		Tap("UpgradesButton");
		Wait(3);
		Assert.Equal("8", Next()["in"].Single());
	}
}
