/*
 * Opens and closes the game's popup screens, keeping one instance field per kind and stacking them
 * in depth through a shared static Z offset. Each Show method first closes any existing popup of
 * its kind, clones a prefab (from an inspector field or loaded from Resources on each access),
 * pushes ACTIVE_Z back by DISTANCE_Z, places the clone there and calls its Init. Each Close method
 * destroys the instance, clears the field, pulls ACTIVE_Z forward again and unloads unused assets
 * one frame later. HasPopup and the cash-info helpers read the fields and the offset that this
 * bookkeeping leaves behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupLayer : MonoBehaviour
{
	/// <summary>
	/// Depth step between stacked popups: each open popup sits this much further along negative Z
	/// than the one opened before it. Changing it while popups are open unbalances the offset,
	/// because Close adds back whatever the value is at that moment.
	/// </summary>
	public static float 	DISTANCE_Z 			= 500;
	/// <summary>
	/// Static, so it is shared by every PopupLayer and outlives any one instance. It starts at 0
	/// and returns to 0 only when every Show has been matched by a Close; the public setter
	/// bypasses that balance.
	/// </summary>
	private static float	_activeZ			= 0;
	public static float		ACTIVE_Z{
		get{ return _activeZ;					}
		set{ _activeZ = value;					}
	}

	// prefab for inspector setup
	public PauseGUI p_pauseGUI_p;
	public InfoPopupGUI p_infoPopupGUI_p;
	public LevelUpGUI p_levelUpGUI_p;
	public PopupOkCancelGUI p_popupOkCancelGUI_p;
	public NotEnoughMoneyGUI p_notEnoughMoneyGUI_p;
	public UnlockPopupGUI p_UnlockPopupGUI_p;
	public WeaponPopupGUI p_WeaponPopupGUI_p;
	public EnergieBuyGUI p_EnergieBuyGUI_p;
	public EnergieUpgradeGUI p_EnergieUpgradeGUI_p;
	public RemindPopupGUI p_RemindPopupGUI_p;
	public CoinRewardGUI p_CoinRewardGUI_p;
	public IAPScreenGUI p_iapScreenGUI_p;
	
	// instances for deleting or accessing
	private PauseGUI				pauseGUI				= null;
	private InfoPopupGUI			infoPopupGUI			= null;
	private LevelUpGUI 				levelUpGUI				= null;
	private PopupOkCancelGUI 		popupOkCancelGUI		= null;
	private NotEnoughMoneyGUI		notEnoughMoneyGUI		= null;
	private OptionsGUI				optionsGUI				= null;
	private DailyBonusGUI			dailyBonusGUI			= null;
	private MapGUI					mapGUI					= null;
	/// <summary>
	/// Public, unlike the other instance fields, so code outside this class can read or change it
	/// without ACTIVE_Z being adjusted.
	/// </summary>
	public	Check18GUI				check18GUI				= null;
	private CheckCloudGUI			checkCloudGUI			= null;
	private UnlockPopupGUI			unlockPopupGUI			= null;
	private WeaponPopupGUI			weaponPopupGUI			= null;
	private TutorialGUI				tutorialGUI				= null;
	private EnergieBuyGUI			energieBuyGUI			= null;
	private EnergieUpgradeGUI		energieUpgradeGUI		= null;
	private SpecialOfferPopupGUI	specialOfferPopupGUI	= null;
	private OfferDoubleCashGUI		offerDoubleCashGUI		= null;
	private RemindPopupGUI			remindPopupGUI			= null;
	private GameCreditsGUI			gameCreditsGUI			= null;
	private UserStatisticGUI		userStatisticGUI		= null;
	private CoinRewardGUI			coinRewardGUI			= null;
	private OfferFacebookLikeGUI	offerFacebookLikeGUI	= null;
	private QuitPopupGUI			quitPopupGUI			= null;
	private WhatsNewGUI				whatsNewGUI				= null;
	private IAPScreenGUI			iapScreenGUI			= null;

	/// <summary>
	/// Getters over the inspector-assigned prefabs, which return the same serialized reference on
	/// every read, unlike the Resources-backed getters below.
	/// </summary>
	public PauseGUI p_pauseGUI{
		get{ return p_pauseGUI_p;						}
	}
	public InfoPopupGUI p_infoPopupGUI{
		get{ return p_infoPopupGUI_p;					}
	}
	public LevelUpGUI p_levelUpGUI{
		get{ return p_levelUpGUI_p;						}
	}
	public PopupOkCancelGUI p_popupOkCancelGUI{
		get{ return p_popupOkCancelGUI_p;				}
	}
	public NotEnoughMoneyGUI p_notEnoughMoneyGUI{
		get{ return p_notEnoughMoneyGUI_p;				}
	}
	/// <summary>
	/// Loads the prefab from Resources on every read rather than caching it; if no asset of that
	/// name and type exists the load yields null and the Instantiate in the Show method fails.
	/// </summary>
	public OptionsGUI p_optionsGUI{
		get{ return Resources.Load<OptionsGUI>("OptionsGUI");			}
	}
	public DailyBonusGUI p_DailyBonusGUI{
		get{ return Resources.Load<DailyBonusGUI>("DailyBonusGUI");		}
	}
	public MapGUI p_MapGUI{
		get{ return Resources.Load<MapGUI>("MapGUI");					}
	}
	public Check18GUI p_Check18GUI{
		get{ return Resources.Load<Check18GUI>("Check18GUI");			}
	}
	public CheckCloudGUI p_CheckCloudGUI{
		// Loads the asset named CloudCheckGUI, whose name differs from its type.
		get{ return Resources.Load<CheckCloudGUI>("CloudCheckGUI");		}
	}
	public UnlockPopupGUI p_UnlockPopupGUI{
		get{ return p_UnlockPopupGUI_p;					}
	}
	public WeaponPopupGUI p_WeaponPopupGUI{
		get{ return p_WeaponPopupGUI_p;					}
	}
	public EnergieBuyGUI p_EnergieBuyGUI{
		get{ return p_EnergieBuyGUI_p;					}
	}
	public EnergieUpgradeGUI p_EnergieUpgradeGUI{
		get{ return p_EnergieUpgradeGUI_p;				}
	}
	public SpecialOfferPopupGUI p_SpecialOfferPopupGUI{
		get{ return Resources.Load<SpecialOfferPopupGUI>("SpecialOfferPopupGUI");		}
	}
	public OfferDoubleCashGUI p_OfferDoubleCashGUI{
		get{ return Resources.Load<OfferDoubleCashGUI>("OfferDoubleCashGUI");			}
	}
	public TutorialGUI p_TutorialGUI{
		get{ return Resources.Load<TutorialGUI>("TutorialGUI");							}
	}
	public RemindPopupGUI p_RemindPopupGUI{
		get{ return p_RemindPopupGUI_p;					}
	}
	public GameCreditsGUI p_GameCreditsGUI{
		get{ return Resources.Load<GameCreditsGUI>("GameCreditsGUI");					}
	}
	public CoinRewardGUI p_CoinRewardGUI{
		get{ return p_CoinRewardGUI_p;					}
	}
	public OfferFacebookLikeGUI p_OfferFacebookLikeGUI{
		get{ return Resources.Load<OfferFacebookLikeGUI>("OfferFacebookLikeGUI");		}
	}
	public QuitPopupGUI p_QuitPopupGUI{
		get{ return Resources.Load<QuitPopupGUI>("QuitPopupGUI");						}
	}
	public WhatsNewGUI p_WhatsNewGUI{
		get{ return Resources.Load<WhatsNewGUI>("WhatsNewGUI");							}
	}
	public IAPScreenGUI p_iapScreenGUI{
		get{ return p_iapScreenGUI_p;					}
	}
	public UserStatisticGUI p_UserStatisticGUI{
		get{ return Resources.Load<UserStatisticGUI>("UserStatisticGUI");				}
	}
	
	
	/// <summary>
	/// Calling ClosePauseGUI first keeps at most one pause popup and gives back the offset it held,
	/// so re-showing nets one step: from -500 with a pause popup open, the close returns to 0 and
	/// the new one lands at -500 again.
	/// </summary>
	public void ShowPauseGUI()
	{
		ClosePauseGUI();
		// Instantiated with no parent, so the localPosition set below is its world position.
		pauseGUI = Instantiate(p_pauseGUI) as PauseGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		pauseGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		
		pauseGUI.Init();
	}

	public bool HasPausePopup()
	{
		return pauseGUI != null;
	}
	
	public void ReInitPauseGUI()
	{
        if (pauseGUI != null)
        {
            pauseGUI.ReInit();
        }
	}
	
	public void ClosePauseGUI()
	{
        if (pauseGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            // Destroy only takes effect at the end of the frame, so the field is nulled here to
            // make the Has and Refresh calls treat the popup as gone at once.
            Destroy(pauseGUI.gameObject);
            pauseGUI = null;
            
			// Unloading waits a frame so the destroyed popup is really gone and no longer holds
			// its assets when UnloadUnusedAssets runs.
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}
	
	public void ShowInfoPopupGUI(string text)
	{
		CloseInfoPopupGUI();
		infoPopupGUI = Instantiate(p_infoPopupGUI) as InfoPopupGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		infoPopupGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		// Tilts this popup 3 degrees about Z; several popups use this tilt, while others set 0 or
		// keep the prefab's rotation.
		infoPopupGUI.transform.localEulerAngles = new Vector3(0, 0, 3);
		
		infoPopupGUI.Init(text);
	}
	
	public bool HasActiveInfoPopup()
	{
		return (infoPopupGUI != null);
	}
	
	public void CloseInfoPopupGUI()
	{
        // Adds DISTANCE_Z back only when a popup was open, so extra calls cannot push ACTIVE_Z
        // past the value it had before this popup opened.
        if (infoPopupGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(infoPopupGUI.gameObject);
            infoPopupGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}
	
	/// <summary>
	/// Coroutine: it sets the popup up like the other Show methods, then keeps yielding until
	/// CloseLevelUpGUI clears the field, so a caller yielding on it resumes only after the popup
	/// closes. It must be started with StartCoroutine; calling the method directly runs none of its
	/// body.
	/// </summary>
	public IEnumerator ShowLevelUpGUI()
	{
		CloseLevelUpGUI();
		levelUpGUI = Instantiate(p_levelUpGUI) as LevelUpGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		levelUpGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		
		levelUpGUI.Init();
		
		while (levelUpGUI != null)
		{
			// Polls every 0.5 s, so the caller resumes up to half a second after the close.
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Short-circuits to false when no level-up popup is open, so isCoinParticle is read only on a
	/// live instance.
	/// </summary>
	public bool IsLevelUpCoinParticle()
	{
		return (levelUpGUI != null) && levelUpGUI.isCoinParticle;
	}
	
	public void CloseLevelUpGUI()
	{
        if (levelUpGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(levelUpGUI.gameObject);
            levelUpGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}
	
	/// <summary>
	/// onClick is only handed to the popup's Init; this class never invokes it.
	/// </summary>
	public void ShowPopupOkCancelGUI(string text, Action onClick)
	{
		ClosePopupOkCancelGUI();
		popupOkCancelGUI = Instantiate(p_popupOkCancelGUI) as PopupOkCancelGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		popupOkCancelGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		popupOkCancelGUI.transform.localEulerAngles = new Vector3(0, 0, 3);
		
		popupOkCancelGUI.Init(text, onClick);
	}
	
	public void ClosePopupOkCancelGUI()
	{
        if (popupOkCancelGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(popupOkCancelGUI.gameObject);
            popupOkCancelGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	/// <summary>
	/// Same pattern as the info popup, including the 3-degree tilt; Init takes no arguments here.
	/// </summary>
	public void ShowNotEnoughMoneyGUI()
	{
		CloseNotEnoughMoneyGUI();
		notEnoughMoneyGUI = Instantiate(p_notEnoughMoneyGUI) as NotEnoughMoneyGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		notEnoughMoneyGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		notEnoughMoneyGUI.transform.localEulerAngles = new Vector3(0, 0, 3);
		
		notEnoughMoneyGUI.Init();
	}
	
	public void CloseNotEnoughMoneyGUI()
	{
        if (notEnoughMoneyGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(notEnoughMoneyGUI.gameObject);
            notEnoughMoneyGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}
	
	/// <summary>
	/// Overload for callers without a flag; it passes false.
	/// </summary>
	public void ShowOptionsGUI()
	{
		ShowOptionsGUI(false);
	}

	/// <summary>
	/// instant is only forwarded to Init.
	/// </summary>
	public void ShowOptionsGUI(bool instant)
	{
		CloseOptionsGUI();
		optionsGUI = Instantiate(p_optionsGUI) as OptionsGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		optionsGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		
		optionsGUI.Init(instant);
	}
	
	public void CloseOptionsGUI()
	{
        if (optionsGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(optionsGUI.gameObject);
            optionsGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	public void ShowDailyBonusGUI(DailyBonus db)
	{
		CloseDailyBonusGUI();
		dailyBonusGUI = Instantiate(p_DailyBonusGUI) as DailyBonusGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		dailyBonusGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);

		dailyBonusGUI.Init(db);
	}
	
	public void CloseDailyBonusGUI()
	{
        if (dailyBonusGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(dailyBonusGUI.gameObject);
            dailyBonusGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	public void ShowMapGUI()
	{
		CloseMapGUI();
		mapGUI = Instantiate(p_MapGUI) as MapGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		mapGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);

		mapGUI.Init();
	}

	public void RefreshMapGUI()
	{
        if (mapGUI != null)
        {
            mapGUI.Refresh();
        }
	}

	public void CloseMapGUI()
	{
        if (mapGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(mapGUI.gameObject);
            mapGUI = null;
            
            // Closing the map also clears tutorials through TutorialSystem, which no other Close
            // method does.
            TutorialSystem.RemoveTutorials();

			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	/// <summary>
	/// Coroutine that closes any existing Check18GUI, then waits, polling every 0.5 s, until no
	/// CheckCloudGUI is open, so neither of the two is instantiated by these methods while the
	/// other is open. Only after that wait does it instantiate and take a Z step; if the coroutine
	/// is stopped while waiting, nothing is created and ACTIVE_Z is unchanged.
	/// </summary>
	public IEnumerator ShowCheck18GUI()
	{
		CloseCheck18GUI();

		while (checkCloudGUI != null) {
			yield return new WaitForSeconds (0.5f);
		}

		check18GUI = Instantiate(p_Check18GUI) as Check18GUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		check18GUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		check18GUI.transform.localEulerAngles = new Vector3(0, 0, 3);
		
		check18GUI.Init();
	}
	
	public bool HasCheck18GUI()
	{
		return check18GUI != null;
	}
	
	public void CloseCheck18GUI()
	{
        if (check18GUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(check18GUI.gameObject);
            check18GUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	/// <summary>
	/// Mirror of ShowCheck18GUI: it waits until no Check18GUI is open before creating its own
	/// popup.
	/// </summary>
	public IEnumerator ShowCheckCloudGUI()
	{
		CloseCheckCloudGUI();

		while (check18GUI != null) {
			yield return new WaitForSeconds (0.5f);
		}
		
		checkCloudGUI = Instantiate(p_CheckCloudGUI) as CheckCloudGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		checkCloudGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		checkCloudGUI.transform.localEulerAngles = new Vector3(0, 0, 3);
		
		checkCloudGUI.Init();
	}
	
	public bool HasCheckCloudGUI()
	{
		return checkCloudGUI != null;
	}
	
	public void CloseCheckCloudGUI()
	{
        if (checkCloudGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(checkCloudGUI.gameObject);
            checkCloudGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}
	
	/// <summary>
	/// The text and the three ids go straight to Init; rotation is set to 0 rather than the
	/// 3-degree tilt.
	/// </summary>
	public void ShowUnlockPopupGUI(string text, Vehicle.eVehicleID vId, Weapon.eWeaponID wId, PerkItem.eID pId)
	{
		CloseUnlockPopupGUI();
		unlockPopupGUI = Instantiate(p_UnlockPopupGUI) as UnlockPopupGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		unlockPopupGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		unlockPopupGUI.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		unlockPopupGUI.Init(text, vId, wId, pId);
	}
	
	public bool HasActiveUnlockPopupGUI()
	{
		return (unlockPopupGUI != null);
	}
	
	public void CloseUnlockPopupGUI()
	{
        if (unlockPopupGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(unlockPopupGUI.gameObject);
            unlockPopupGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	public void ShowWeaponPopupGUI()
	{
		CloseWeaponPopupGUI();
		weaponPopupGUI = Instantiate(p_WeaponPopupGUI) as WeaponPopupGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		weaponPopupGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);

		weaponPopupGUI.Init();
	}
	/// <summary>
	/// Re-runs InitOkButtons on the open weapon popup and does nothing when it is closed.
	/// </summary>
	public void RefreshWeaponPopupOkButtons()
	{
        if (weaponPopupGUI != null)
        {
            weaponPopupGUI.InitOkButtons();
        }
	}
	public void CloseWeaponPopupGUI()
	{
        if (weaponPopupGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(weaponPopupGUI.gameObject);
            weaponPopupGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	/// <summary>
	/// Unlike the other popups, the tutorial is parented to this layer before it is placed, so its
	/// ACTIVE_Z depth is measured from this object's transform rather than from the world origin.
	/// </summary>
	public void ShowTutorialGUI(Tutorial.eIngameID index, string title, string text)
	{
		CloseTutorialGUI();
		tutorialGUI = Instantiate(p_TutorialGUI) as TutorialGUI;
		
		ACTIVE_Z -= DISTANCE_Z;

		// Parenting first matters: assigning transform.parent keeps the world position, so setting
		// localPosition before it would leave the popup at world Z ACTIVE_Z instead of relative to
		// this layer.
		tutorialGUI.transform.parent = transform;
		tutorialGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);

		tutorialGUI.Init(index, title, text);
	}
	public bool HasTutorialGUI()
	{
		return tutorialGUI != null;
	}

	public void CloseTutorialGUI()
	{
        if (tutorialGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(tutorialGUI.gameObject);
            tutorialGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	/// <summary>
	/// This popup takes a Z step but keeps the prefab's own rotation, since no euler angles are
	/// set.
	/// </summary>
	public void ShowEnergieBuyGUI()
	{
		CloseEnergieBuyGUI();
		energieBuyGUI = Instantiate(p_EnergieBuyGUI) as EnergieBuyGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		energieBuyGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		
		energieBuyGUI.Init();
	}
	
	public void CloseEnergieBuyGUI()
	{
        if (energieBuyGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(energieBuyGUI.gameObject);
            energieBuyGUI = null;

			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	public void ShowEnergieUpgradeGUI()
	{
		CloseEnergieUpgradeGUI();
		energieUpgradeGUI = Instantiate(p_EnergieUpgradeGUI) as EnergieUpgradeGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		energieUpgradeGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		
		energieUpgradeGUI.Init();
	}
	
	public void CloseEnergieUpgradeGUI()
	{
        if (energieUpgradeGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(energieUpgradeGUI.gameObject);
            energieUpgradeGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}
	
	/// <summary>
	/// Placed at rotation 0; the vehicle, weapon and buy-type values go to Init unchanged.
	/// </summary>
	public void ShowSpecialOfferPopupGUI(Vehicle.eVehicleID vId, Weapon.eWeaponID wId, Player.eBuyType buyType)
	{
		CloseSpecialOfferPopupGUI();
		specialOfferPopupGUI = Instantiate(p_SpecialOfferPopupGUI) as SpecialOfferPopupGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		specialOfferPopupGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		specialOfferPopupGUI.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		specialOfferPopupGUI.Init(vId, wId, buyType);
	}
	
	
	public void CloseSpecialOfferPopupGUI()
	{
        if (specialOfferPopupGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(specialOfferPopupGUI.gameObject);
            specialOfferPopupGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}



	public void ShowOfferDoubleCashGUI()
	{
		CloseOfferDoubleCashGUI();
		offerDoubleCashGUI = Instantiate(p_OfferDoubleCashGUI) as OfferDoubleCashGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		offerDoubleCashGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		offerDoubleCashGUI.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		offerDoubleCashGUI.Init();
	}
	
	
	public void CloseOfferDoubleCashGUI()
	{
        if (offerDoubleCashGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(offerDoubleCashGUI.gameObject);
            offerDoubleCashGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	public void ShowRemindPopupGUI(Vehicle.eVehicleID vId, Weapon.eWeaponID wId)
	{
		CloseRemindPopupGUI();
		remindPopupGUI = Instantiate(p_RemindPopupGUI) as RemindPopupGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		remindPopupGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		remindPopupGUI.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		remindPopupGUI.Init(vId, wId);
	}
	
	
	public void CloseRemindPopupGUI()
	{
        if (remindPopupGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(remindPopupGUI.gameObject);
            remindPopupGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	public void ShowGameCreditsGUI()
	{
		CloseGameCreditsGUI();
		gameCreditsGUI = Instantiate(p_GameCreditsGUI) as GameCreditsGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		gameCreditsGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		gameCreditsGUI.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		gameCreditsGUI.Init();
	}
	public void CloseGameCreditsGUI()
	{
        if (gameCreditsGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(gameCreditsGUI.gameObject);
            gameCreditsGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	public void ShowUserStatisticGUI()
	{
		CloseUserStatisticGUI();
		userStatisticGUI = Instantiate(p_UserStatisticGUI) as UserStatisticGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		userStatisticGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		userStatisticGUI.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		userStatisticGUI.Init();
	}
	/// <summary>
	/// Same close sequence as the others: give back the offset, destroy, clear the field, then
	/// unload a frame later.
	/// </summary>
	public void CloseUserStatisticGUI()
	{
		if (userStatisticGUI != null)
		{
			ACTIVE_Z += DISTANCE_Z;
			Destroy(userStatisticGUI.gameObject);
			userStatisticGUI = null;
			
			Util.CallWithOneFrameDelay(() =>
			{
				Resources.UnloadUnusedAssets();
			});
		}
	}

	/// <summary>
	/// rewardCoins is forwarded to Init; the amount is neither checked nor credited here.
	/// </summary>
	public void ShowCoinRewardGUI(string text, int rewardCoins)
	{
		CloseCoinRewardGUI();
		coinRewardGUI = Instantiate(p_CoinRewardGUI) as CoinRewardGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		coinRewardGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		coinRewardGUI.transform.localEulerAngles = new Vector3(0, 0, 3);
		
		coinRewardGUI.Init(text, rewardCoins);
	}
	
	public void CloseCoinRewardGUI()
	{
        if (coinRewardGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(coinRewardGUI.gameObject);
            coinRewardGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}



	public void ShowOfferFacebookLikeGUI()
	{
		CloseOfferFacebookLikeGUI();
		offerFacebookLikeGUI = Instantiate(p_OfferFacebookLikeGUI) as OfferFacebookLikeGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		offerFacebookLikeGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		offerFacebookLikeGUI.transform.localEulerAngles = new Vector3(0, 0, 3);
		
		offerFacebookLikeGUI.Init();
	}
	
	public void CloseOfferFacebookLikeGUI()
	{
        if (offerFacebookLikeGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(offerFacebookLikeGUI.gameObject);
            offerFacebookLikeGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}
	public void ShowQuitPopupGUI()
	{
		CloseQuitPopupGUI();
		quitPopupGUI = Instantiate(p_QuitPopupGUI) as QuitPopupGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		quitPopupGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		quitPopupGUI.transform.localEulerAngles = new Vector3(0, 0, 3);
		
		quitPopupGUI.Init();
	}
	public void CloseQuitPopupGUI()
	{
        if (quitPopupGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(quitPopupGUI.gameObject);
            quitPopupGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}
	/// <summary>
	/// The list reference goes to Init as is; this method does not read or copy it.
	/// </summary>
	public void ShowWhatsNewGUI(List<string> strings)
	{
		CloseWhatsNewGUI();
		whatsNewGUI = Instantiate(p_WhatsNewGUI) as WhatsNewGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		whatsNewGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		whatsNewGUI.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		whatsNewGUI.Init(strings);
	}
	
	public void CloseWhatsNewGUI()
	{
        if (whatsNewGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(whatsNewGUI.gameObject);
            whatsNewGUI = null;
            
			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	/// <summary>
	/// Unlike the other Show methods, this one keeps an already open IAP screen rather than
	/// replacing it: the call returns before any Z step, so a repeated call leaves ACTIVE_Z and the
	/// existing instance untouched.
	/// </summary>
	public void ShowIAPScreenGUI()
	{
		if (iapScreenGUI != null) {
			return;
		}
		iapScreenGUI = Instantiate(p_iapScreenGUI) as IAPScreenGUI;
		
		ACTIVE_Z -= DISTANCE_Z;
		iapScreenGUI.transform.localPosition = new Vector3(0, 0, ACTIVE_Z);
		
		iapScreenGUI.Init();
	}

	public bool HasIAPScreenGUI()
	{
		return iapScreenGUI != null;
	}

	/// <summary>
	/// Rebuilds the open screen's packages through InitPackages and does nothing when it is closed.
	/// </summary>
	public void RefreshIAPScreenGUI()
	{
        if (iapScreenGUI != null)
        {
            iapScreenGUI.InitPackages();
        }
	}
	// close popup
	public void CloseIAPScreenGUI()
	{
        if (iapScreenGUI != null)
        {
            ACTIVE_Z += DISTANCE_Z;
            Destroy(iapScreenGUI.gameObject);
            iapScreenGUI = null;

			Util.CallWithOneFrameDelay(() => {
				Resources.UnloadUnusedAssets();
			});
        }
	}

	// derzeitig offene popups zu aktualisieren
	public void RefreshUserCashInfoGUI()
	{
		// The seven checks are independent, so every open popup among these kinds is refreshed,
		// not just the first; other open popups are not touched.
		if (dailyBonusGUI != null)
		{
			dailyBonusGUI.RefreshUserCashInfoGUI();
		}

		if (levelUpGUI != null)
		{
			levelUpGUI.RefreshUserCashInfoGUI();
		}

		if (pauseGUI != null)
		{
			pauseGUI.RefreshUserCashInfoGUI();
		}
		
		if (mapGUI != null)
		{
			mapGUI.RefreshUserCashInfoGUI();
		}
		
		if (weaponPopupGUI != null)
		{
			weaponPopupGUI.RefreshUserCashInfoGUI();
		}

		if (coinRewardGUI != null)
		{
			coinRewardGUI.RefreshUserCashInfoGUI();
		}
		if (iapScreenGUI != null)
		{
			iapScreenGUI.RefreshUserCashInfoGUI();
		}
	}

	/// <summary>
	/// Returns the cash info of the first open popup in a fixed priority order (daily bonus,
	/// level-up, pause, map, weapon, coin reward, IAP screen), so with both the pause popup and the
	/// IAP screen open, the pause popup's is returned. Returns null when none of these seven is
	/// open, even if another popup is.
	/// </summary>
	public UserCashInfoGUI GetUserCashInfoGUI()
	{
		if (dailyBonusGUI != null)
		{
			return dailyBonusGUI.GetUserCashInfoGUI();
		}
		
		if (levelUpGUI != null)
		{
			return levelUpGUI.GetUserCashInfoGUI();
		}
		
		if (pauseGUI != null)
		{
			return pauseGUI.GetUserCashInfoGUI();
		}
		
		if (mapGUI != null)
		{
			return mapGUI.GetUserCashInfoGUI();
		}
		
		if (weaponPopupGUI != null)
		{
			return weaponPopupGUI.GetUserCashInfoGUI();
		}
		if (coinRewardGUI != null)
		{
			return coinRewardGUI.GetUserCashInfoGUI();
		}
		if (iapScreenGUI != null)
		{
			return iapScreenGUI.GetUserCashInfoGUI();
		}

		return null;
	}

	/// <summary>
	/// Infers open popups from the shared offset rather than from the fields: with two open it is
	/// -1000, and after both close it is 0. The steps are multiples of 500 and exact in float, so
	/// the adds return exactly to 0. Because ACTIVE_Z is static, this also sees popups of other
	/// PopupLayer instances, and a popup destroyed other than through its Close method keeps it
	/// true.
	/// </summary>
	public bool HasPopup()
	{
		return ACTIVE_Z != 0;
	}
}
