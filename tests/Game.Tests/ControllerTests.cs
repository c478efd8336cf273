using UnityEngine;
using Xunit;

public class ControllerTests : GameTest
{
	static Transform Cursor { get { return Storage.Instance.go_controller_cursor.transform.parent; } }

	[Fact]
	public void ControllerAnswersTheAgeCheckMovesThroughTheMainMenuAndOpensAndClosesOptions()
	{
		Boot();
		GameHost.Type("Bob");
		GameHost.Click("button_1");
		GameHost.Connect(true);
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
		Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, menu.btn_options.controlState);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, menu.btn_leaderboard.controlState);
		Assert.NotEqual(options.btn_back.transform, Cursor);

		GameHost.Press("BACK");
		GameHost.Wait(1);
		Assert.Null(Object.FindObjectOfType<OptionsGUI>());
		Assert.False(CGame.popupLayer.HasPopup());
		Assert.Equal(menu.btn_options.transform, Cursor);
	}
}
