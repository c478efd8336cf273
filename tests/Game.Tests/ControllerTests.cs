using UnityEngine;
using Xunit;

public class ControllerTests : GameTest
{
	/// <summary>
	/// The asserts below compare the cursor object's parent with a button's transform, so the
	/// parent is the button the cursor sits on.
	/// </summary>
	static Transform Cursor { get { return Storage.Instance.go_controller_cursor.transform.parent; } }

	[Fact]
	public void ControllerAnswersTheAgeCheckMovesThroughTheMainMenuAndOpensAndClosesOptions()
	{
		Boot();
		GameHost.Connect(true);	// from the start: the menu's buttons come into the ring once a name is given
		GameHost.Type("Bob");
		GameHost.Click("button_1");
		GameHost.Press("OK");	// the age check is the top popup: its first button, Yes
		Assert.True(player.Is18Checked);

		MainMenuGUI menu = Object.FindObjectOfType<MainMenuGUI>();
		Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, menu.btn_play.controlState);
		Assert.Equal(menu.btn_play.transform, Cursor);
		GameHost.Press("RIGHT");
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, menu.btn_play.controlState);
		Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, menu.btn_options.controlState);
		Assert.Equal(menu.btn_options.transform, Cursor);

		GameHost.Press("OK");
		OptionsGUI options = Object.FindObjectOfType<OptionsGUI>();
		Assert.NotNull(options);
		Assert.Equal(options.btn_back.transform, Cursor);
		GameHost.Press("RIGHT");	// the options popup takes it, not the menu behind
		// The menu's options button stays ACTIVE and its leaderboard button NORMAL, so RIGHT moved
		// nothing behind the popup.
		Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, menu.btn_options.controlState);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, menu.btn_leaderboard.controlState);
		Assert.NotEqual(options.btn_back.transform, Cursor);

		GameHost.Press("BACK");
		GameHost.Wait(1);
		Assert.Null(Object.FindObjectOfType<OptionsGUI>());
		Assert.False(CGame.popupLayer.HasPopup());
		Assert.Equal(menu.btn_options.transform, Cursor);

		Tap("btn_play");	// the garage, past its tutorial: the day's bonus, the first car bought, the maps and back
		Tap("btn_getIt");
		GameHost.Wait(2);
		Tap("btn_buy_vehicle");
		Tap("btn_play");
		Tap("btn_back");
		GarageGUI garage = Object.FindObjectOfType<GarageGUI>();
		// At most 12 presses, so a cursor that never reaches ">" fails the later asserts instead
		// of looping forever.
		for (int i = 0; i < 12 && Cursor != garage.btn_right.transform; i++)
		{
			GameHost.Press("RIGHT");
			Assert.True(Cursor.gameObject.activeInHierarchy);	// never on a hidden button
		}
		GameHost.Press("OK");	// ">" and again: the cursor stays on it
		GameHost.Press("OK");
		Assert.Equal(Vehicle.eVehicleID.Buggy, player.SelectedVehicleID);
		Assert.Equal(garage.btn_right.transform, Cursor);
		GameHost.Press("LEFT");
		GameHost.Press("LEFT");
		Assert.Equal(garage.btn_left.transform, Cursor);
		GameHost.Press("OK");	// "<"
		Assert.Equal(Vehicle.eVehicleID.Jeep, player.SelectedVehicleID);
		// Once disconnected, the controller's OK changes nothing and the vehicle stays Jeep.
		GameHost.Connect(false);
		GameHost.Press("OK");
		Assert.Equal(Vehicle.eVehicleID.Jeep, player.SelectedVehicleID);
	}
}
