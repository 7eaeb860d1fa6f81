/*
 * Drives the account overlay with taps and typed fields, then checks the signed-in user, the
 * accounts on Server, the balance and the alerts raised. Accounts that a test needs are created
 * before the overlay opens. Views are then walked in the order a player would use them, with a
 * wait after each tap that changes view.
 */
using System.Collections.Generic;
using GamenetAPI;
using UnityEngine;
using Xunit;

/// <summary>Register, log in, forgotten password, the once-per-device rewards.</summary>
public class AccountTests : Online
{
	/// <summary>
	/// An expression-bodied property, so it reads the current local user on every use; the
	/// failed-login test relies on that to see id 0.
	/// </summary>
	static User Me => GamenetClientAPI.instance.userManager.localUser;

	[Fact]
	public void RegisterSignsInAndPays()
	{
		OpenOverlay();
		Tap("RegisterButton");
		Wait(1);
		Type("Username", "rider");
		Type("Password", "secret");
		// The password field shows one asterisk per typed character, so "secret" shows six.
		Assert.Equal("******", Find<GamenetOverlayRegisterView>().password.textMesh.text);
		Type("Email", "rider@x.io");
		Tap("SubmitButton");
		Wait(1);
		Assert.Equal("rider", Me.username);
		Assert.Equal("rider@x.io", Server.accounts[0].email);
		// Registering credits 1000 coins and opens exactly one challenge view.
		Assert.Equal(1000, Balance);
		Assert.Single(All<GamenetOverlayChallengeView>());
	}

	[Fact]
	public void RegisterAndLoginAlertFaults()
	{
		Account("rider");
		OpenOverlay();
		Tap("RegisterButton");
		Wait(1);
		// Each submit stops at the first fault still present: no username, then no password, then
		// a malformed email, then "Rider", which clashes with the existing "rider" although only
		// the case differs.
		Tap("SubmitButton");
		Type("Username", "Rider");
		Tap("SubmitButton");
		Type("Password", "pw");
		Type("Email", "rider@x");
		Tap("SubmitButton");
		Type("Email", "r2@x.io");
		Tap("SubmitButton");
		Assert.Equal(new[] { "Enter a username", "Enter a password", "Enter your email", "Username already taken" }, Alerts());
		GamenetOverlay.ClearAllAlerts();
		Tap("LoginButton");
		Wait(1);
		Tap("SubmitButton");
		Type("Username", "rider");
		Tap("SubmitButton");
		Type("Password", "bad");
		Tap("SubmitButton");
		Assert.Equal(new[] { "Enter your username", "Enter your password", "Wrong username or password" }, Alerts());
		// A failed login leaves no user signed in (id 0) and credits nothing.
		Assert.Equal(0, Me.id);
		Assert.Equal(0, Balance);
		// Only the password is retyped; the username typed earlier is kept, so this submit
		// succeeds.
		Type("Password", "pw");
		Tap("SubmitButton");
		Assert.Equal("rider", Me.username);
	}

	[Fact]
	public void ForgottenPasswordMailsOnlyAKnownAddress()
	{
		Account("rider");
		OpenOverlay();
		Tap("LoginButton");
		Wait(1);
		Tap("ForgottenPasswordButton");
		Wait(1);
		// Three submits give three alerts in order: empty field, unknown address, known address.
		// Only the known address gets a mail.
		Tap("SubmitButton");
		Type("Email", "nobody@x.io");
		Tap("SubmitButton");
		Type("Email", "rider@x.io");
		Tap("SubmitButton");
		Assert.Equal(new[] { "Enter your email", "No account with that email", "Email sent!" }, Alerts());
		Assert.Equal(new[] { "rider@x.io" }, Server.passwordMails);
	}

	[Fact]
	public void RewardsPaidOncePerDevice()
	{
		Account("rider");
		Account("biker");
		// The second FacebookWrapper.Login and the later login as rider must not pay again.
		FacebookWrapper.Configure("fb1", "Fb Rider", "token", "fb@x.io", new List<string>());
		OpenOverlay();
		LogIn("rider");
		LogIn("biker");
		// Logging in to two accounts on one device pays the registration reward once: 1000, not
		// 2000.
		Assert.Equal(1000, Balance);
		FacebookWrapper.Login();
		Assert.Equal("fb1", Me.facebookID);
		Assert.Equal(2000, Balance);
		FacebookWrapper.Login();
		LogIn("rider");
		Assert.Equal(2000, Balance);
		// The bitwise AND of the two device flags is 1 when each flag is 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Gamenet_HasRegisterReward") & PlayerPrefs.GetInt("Gamenet_HasFacebookReward"));
	}
}
