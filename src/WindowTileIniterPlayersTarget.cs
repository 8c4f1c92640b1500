/*
 * Shows one player target: its description, profit text colored by profit type, and an active or
 * done icon. Init reads everything from the PlayersTargetState behind the tile and stores the
 * status it drew. Update compares that stored status with the live one every frame to refresh the
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowTileIniterPlayersTarget : WindowTileIniter 
{
	public  Text  descriptionText;
	public  Text  profitText;

	public Outline profitOutline;

	public  Image statusImage;

	public  Sprite spriteActiveIcon;
	public  Sprite spriteDoneIcon;

	public Color colorTextRubProfit;
	public Color colorOutlineRubProfit;

	public Color colorTextGoldProfit;
	public Color colorOutlineGoldProfit;

	public Color colorTextExpProfit;
	public Color colorOutlineExpProfit;

	protected PlayersTargetState playersTargetState;

	protected PlayersTargetState.TargetStatus curStatus;

	public override void Init()
	{
		base.Init();

		// sceneObjectState must hold a PlayersTargetState; any other type makes this cast throw.
		playersTargetState = (PlayersTargetState)sceneObjectState;

		descriptionText.text =playersTargetState.DescriptionTxt();

		profitText.text = playersTargetState.ProfitText();

		// A profit type not listed here keeps whatever text and outline colors the prefab already
		// has.
		switch (playersTargetState.profitType)
		{
		case PlayersTargetState.ProfitType.Gold:
			profitText.color = colorTextGoldProfit;
			profitOutline.effectColor = colorOutlineGoldProfit;
			break;
		case PlayersTargetState.ProfitType.Rub:
			profitText.color = colorTextRubProfit;
			profitOutline.effectColor = colorOutlineRubProfit;
			break;
		case PlayersTargetState.ProfitType.Exp:
			profitText.color = colorTextExpProfit;
			profitOutline.effectColor = colorOutlineExpProfit;
			break;
		}

		UpdateByState ();

		// This is recorded after the first icon pass and is the value Update compares against.
		curStatus = playersTargetState.Status;
	}

	protected void UpdateByState()
	{
		// Only Done gets the done icon; every other status shows the active icon.
		if (playersTargetState.Status == PlayersTargetState.TargetStatus.Done)
		{
			statusImage.sprite = spriteDoneIcon;
		}
		else
		{
			statusImage.sprite = spriteActiveIcon;
		}
	}

	protected override void Update()
	{
		base.Update();

		// A mismatch between the recorded and live status means the target changed while the tile
		// was open, so the icon is rebuilt.
		if (curStatus != playersTargetState.Status)
		{
			UpdateByState();
		}
	}
}
