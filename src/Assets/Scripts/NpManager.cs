/*
 * Connects the game to native-plugin and Google Play Games services: billing, achievements,
 * leaderboard, local notifications and Twitter sharing. init clears notifications and starts
 * connectivity; connect requests the product list, signs in and restores purchases, yielding a
 * frame between each step. Achievements and the leaderboard score are only buffered by the report
 * calls and are sent by the matching submit call. Billing results arrive through events hooked in
 * OnEnable: the product list fills shop and starter-package price texts, and finished transactions
 * go to starter packages or diamond purchases. Losing focus or quitting schedules reminder
 * notifications, and regaining focus cancels and clears them.
 */
using UnityEngine;
using System.Collections;

using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class NpManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened instance is the one other scripts reach.
	/// </summary>
	public static NpManager		instance	=	null;


	/// <summary>
	/// Indexed by an ACHIEVEMENT value cast to int, so it needs one entry per enum member, in enum
	/// order.
	/// </summary>
	public string[]	achievementIDs;
	/// <summary>
	/// Pending flags, one per ACHIEVEMENT member (ten), set by reportAchievement and sent and
	/// cleared by submitAchievements.
	/// </summary>
	private bool[]	achievements	=	new bool[10];

	public enum ACHIEVEMENT
	{
		GiantKiller,
		DemonKiller,
		DemonHunter,
		HeroCollector,
		Perfactionist,
		ArtifactCollector,
		ThrillMania,
		TimeControler,
		OnePunchHero,
		SpaceControler,
	}


	public string	leaderboardID;
	/// <summary>
	/// -1 means nothing is pending; submitLeaderboard sends only positive values, so a score of 0
	/// is never reported.
	/// </summary>
	private int		leaderboardScore;

	/// <summary>
	/// The sign-in callback sets this whether sign-in succeeded or failed, so it marks that the
	/// attempt ended, not that it succeeded.
	/// </summary>
	public bool	isGoogleLoginFinished;


	/// <summary>
	/// Cached by requestIAP and searched by purchaseIAP, so requestIAP has to run before any
	/// purchase.
	/// </summary>
	private BillingProduct[]	products;
	private int					iapID;

	private bool	isTwitterInitialised	=	false;

	/// <summary>
	/// Kept out of serialization; true only after a product request returns no error and at least
	/// one product.
	/// </summary>
	[System.NonSerialized]	public bool isBillingRequested	=	false;

	
	void Awake()
	{
		instance				=	this;
		isGoogleLoginFinished	=	false;
		leaderboardScore		=	-1;
	}


	public IEnumerator init()
	{
		DebugManager.add("NativePlugin clearNotification");
		clearNotification();
		yield return null;

		DebugManager.add("NativePlugin NetworkConnectivity.Initialize");
		NPBinding.NetworkConnectivity.Initialise();
		yield return null;
	}


	/// <summary>
	/// Runs in a fixed order, one step per frame: product request, then Play Games sign-in, then
	/// restoring completed transactions.
	/// </summary>
	public IEnumerator connect()
	{
		DebugManager.add("NativePlugin.connect requestIAP");
		this.requestIAP();
		yield return null;

		DebugManager.add("GooglePlayGames signIn");
		this.loginGooglePlay();
		yield return null;

		NPBinding.Billing.RestoreCompletedTransactions();
		yield return null;
	}
	

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a single handler per event when the
	/// object is disabled and re-enabled.
	/// </summary>
	void OnEnable()
	{
		Billing.DidFinishProductsRequestEvent	+=	BillingProductsRequestFinishedEvent;
		Billing.TransactionFinishedEvent		+=	TransactionFinishedEvent;
	}
	
	void OnDisable()
	{
		Billing.DidFinishProductsRequestEvent	-=	BillingProductsRequestFinishedEvent;
		Billing.TransactionFinishedEvent		-=	TransactionFinishedEvent;
	}


	/// <summary>
	/// Losing focus schedules reminders; coming back removes pending and shown ones, so they only
	/// appear while the game is away.
	/// </summary>
	void OnApplicationFocus(bool _focused)
	{
		if(_focused)
		{
			clearNotification();
		}
		else
		{
			scheduleNotification();
		}
	}


	void OnApplicationQuit()
	{
		scheduleNotification();
	}


	public bool checkSignedIn()
	{
		return Social.localUser.authenticated;
	}

	
	public void loginGooglePlay()
	{
		PlayGamesClientConfiguration clientConfig = new PlayGamesClientConfiguration.Builder()
		.EnableSavedGames()
		.Build();
		
		// The platform must be initialized with the configuration before Activate makes Social
		// calls go through Play Games.
		PlayGamesPlatform.InitializeInstance(clientConfig);
		PlayGamesPlatform.Activate();
		
		signIn(delegate(bool _success)
		{
			if(_success)
			{
				DebugManager.add("GooglePlayGames.signIn success");
			}
			else
			{
				DebugManager.add("GooglePlayGames.signIn failed");
			}

			isGoogleLoginFinished	=	true;
		}
		);
	}


	public void signIn(System.Action<bool> _onAuthenticated)
	{
		PlayGamesPlatform.Instance.Authenticate(_onAuthenticated);
	}


	/// <summary>
	/// Forced reports go out at once as 100 percent progress; otherwise the achievement is only
	/// flagged until submitAchievements.
	/// </summary>
	public void reportAchievement(ACHIEVEMENT _index, bool _isForced = false)
	{
		if(_isForced)
		{
			Social.ReportProgress(achievementIDs[(int)_index], 100, (bool _success) => {});
		}
		else
		{
			achievements[(int)_index]	=	true;
		}
	}


	/// <summary>
	/// Every flag is cleared whether or not it was set, so each flagged achievement is sent once
	/// per submit.
	/// </summary>
	public void submitAchievements()
	{
		for(int i = 0; i < achievements.Length; i++)
		{
			if(achievements[i]	==	true)
			{
				Social.ReportProgress(achievementIDs[i], 100, (bool _success) => {});
			}

			achievements[i]	=	false;
		}
	}


	public void openAchievement()
	{
		Social.ShowAchievementsUI();
	}


	public void reportLeaderboard(int _score)
	{
		leaderboardScore	=	_score;
	}


	public void submitLeaderboard()
	{
		if(leaderboardScore > 0)
		{
			Social.ReportScore(leaderboardScore, leaderboardID, (bool _success) => {});
		}

		leaderboardScore	=	-1;
	}


	public void openLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}


	public void requestIAP()
	{ 
		isBillingRequested	=	false;
		products			=	NPSettings.Billing.Products;
		
		NPBinding.Billing.RequestForBillingProducts(products);
	}


	public void purchaseIAP(string _index)
	{
		// The cover is hidden again in TransactionFinishedEvent.
		GameManager.instance.showCover();

		// Finds the index of the product whose identifier equals the given string.
		for(int i = 0; i < products.Length; i++)
		{
			if(products[i].ProductIdentifier == _index)
			{
				iapID	=	i;
				break;
			}
		}

		NPBinding.Billing.BuyProduct(products[iapID].ProductIdentifier);
	}


	/// <summary>
	/// Cancels all scheduled notifications first, so repeated calls replace rather than stack
	/// reminders. The hearts reminder fires after GameManager's timeToFull seconds and only when
	/// heart is below 9; four come-back reminders follow at 86400, 172800, 259200 and 604800
	/// seconds, which are one, two, three and seven days.
	/// </summary>
	public void scheduleNotification()
	{
		if(!Player.instance.isNotificationOn)
		{
			return;
		}

		NPBinding.NotificationService.CancelAllLocalNotification();
		long	_currentFullTime	=	GameManager.instance.timeToFull;
		
		if(Player.instance.heart < 9)
		{
			pushNotification(
				createNotification(
					LanguageManager.instance.getText(LanguageManager.TEXTKEY.logoScene_title),
					LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_heartsFull_context),
					LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_heartsFull_ticker),
					_currentFullTime
				)
			);
		}

		pushNotification(
			createNotification(
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.logoScene_title),
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_comeBack_context),
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_comBack_ticker),
				86400
			)
		);

		pushNotification(
			createNotification(
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.logoScene_title),
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_comeBack_context),
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_comBack_ticker),
				172800
			)
		);
		
		pushNotification(
			createNotification(
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.logoScene_title),
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_comeBack_context),
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_comBack_ticker),
				259200
			)
		);

		pushNotification(
			createNotification(
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.logoScene_title),
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_comeBack_context),
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.push_comBack_ticker),
				604800
			)
		);
	}
	
	void pushNotification(CrossPlatformNotification _notification)
	{
		NPBinding.NotificationService.ScheduleLocalNotification(_notification);
	}


	public void clearNotification()
	{
		NPBinding.NotificationService.CancelAllLocalNotification();
		NPBinding.NotificationService.ClearNotifications();
	}


	/// <summary>
	/// Twitter initialisation is retried on each call until it returns true; if not logged in, the
	/// composer opens from the login callback instead.
	/// </summary>
	public void tweet()
	{
		if(!isTwitterInitialised)
		{
			isTwitterInitialised	=	NPBinding.Twitter.Initialise();
		}

		if(NPBinding.Twitter.IsLoggedIn())
		{
			showTweetComposer();
		}
		else
		{
			NPBinding.Twitter.Login(onTwitterLoginFinished);
		}
	}


	/// <summary>
	/// For each returned product, the first matching shop item index j gets its localized price,
	/// and a product matching one of the three starter-package identifiers sets that package's
	/// price string. An error or an empty list leaves isBillingRequested false.
	/// </summary>
	private void BillingProductsRequestFinishedEvent(BillingProduct[] _regProductsList, string _error)
	{
		if (string.IsNullOrEmpty(_error))
		{
			if (_regProductsList.Length > 0) 
			{
				for (int i = 0; i < _regProductsList.Length; i++)
				{
					for (int j = 0; j < GameManager.instance.shopItems_id.Length; j++) 
					{
						if (GameManager.instance.shopItems_id [j] == _regProductsList [i].ProductIdentifier) 
						{
							LanguageManager.instance.setProductPriceTexts (j, _regProductsList [i].LocalizedPrice);
							break;
						}
					}

					if (StarterPackageManager.instance.packageProductID_1 == _regProductsList [i].ProductIdentifier) 
					{
						StarterPackageManager.instance.packagePriceString_1 = _regProductsList [i].LocalizedPrice;
					}
					else if (StarterPackageManager.instance.packageProductID_2 == _regProductsList [i].ProductIdentifier)
					{
						StarterPackageManager.instance.packagePriceString_2 = _regProductsList [i].LocalizedPrice;
					}
					else if (StarterPackageManager.instance.packageProductID_3 == _regProductsList [i].ProductIdentifier)
					{
						StarterPackageManager.instance.packagePriceString_3 = _regProductsList [i].LocalizedPrice;
					}
				}

				isBillingRequested	=	true;
			}
			else
			{
				isBillingRequested	=	false;
			}
		}
		else
		{
			isBillingRequested	=	false;
		}
	}


	private void TransactionFinishedEvent(IList _finishedTransactions)
	{
		// The cover is hidden before the null check, so a purchase always ends with the cover
		// removed.
		GameManager.instance.hideCover();

		if(_finishedTransactions == null)
		{
			return;
		}

		DebugManager.add(_finishedTransactions.Count);

		foreach (BillingTransaction _transactionInfo in _finishedTransactions)
		{
			DebugManager.add(_transactionInfo.ProductIdentifier);
			DebugManager.add(_transactionInfo.TransactionState);

			// Only completed transactions grant anything; the three starter-package identifiers go
			// to StarterPackageManager and every other identifier is treated as a diamond
			// purchase.
			if(_transactionInfo.TransactionState == eBillingTransactionState.COMPLETE)
			{
				if(_transactionInfo.ProductIdentifier == StarterPackageManager.instance.packageProductID_1)
				{
					StarterPackageManager.instance.onPurchased(_transactionInfo.ProductIdentifier);
				}
				else if(_transactionInfo.ProductIdentifier == StarterPackageManager.instance.packageProductID_2)
				{
					StarterPackageManager.instance.onPurchased(_transactionInfo.ProductIdentifier);
				}
				else if(_transactionInfo.ProductIdentifier == StarterPackageManager.instance.packageProductID_3)
				{
					StarterPackageManager.instance.onPurchased(_transactionInfo.ProductIdentifier);
				}
				else
				{
					GameManager.instance.buyDia(_transactionInfo.ProductIdentifier);
				}
			}
		}
	}


	/// <summary>
	/// Builds a single, non-repeating notification set to fire _fireAfterSec seconds after the
	/// current local time; for example, 86400 fires at the same clock time the next day. The title,
	/// ticker, sound and icon are carried by the Android properties, and the body text is shared.
	/// </summary>
	private CrossPlatformNotification createNotification(string _title, string _context, string _ticker, long _fireAfterSec)
	{
		CrossPlatformNotification	_notification	=	new CrossPlatformNotification();
		IDictionary 				_userInfo		=	new System.Collections.Generic.Dictionary<string, string>();
		
		_userInfo["data"]	=	"add what is required";
		
		CrossPlatformNotification.iOSSpecificProperties		_iOSProperties;
		CrossPlatformNotification.AndroidSpecificProperties	_androidProperties;
		
		_iOSProperties				=	new CrossPlatformNotification.iOSSpecificProperties();
		_iOSProperties.HasAction	=	true;
		_iOSProperties.AlertAction	=	"alert action";
		
		_androidProperties					=	new CrossPlatformNotification.AndroidSpecificProperties();
		_androidProperties.ContentTitle		=	_title;
		_androidProperties.TickerText		=	_ticker;
		_androidProperties.CustomSound		=	"Notification.mp3";
		_androidProperties.LargeIcon		=	"noti_b_96.png";
		
		
		_notification.AlertBody				=	_context;
		_notification.FireDate				=	System.DateTime.Now.AddSeconds(_fireAfterSec);
		_notification.RepeatInterval		=	eNotificationRepeatInterval.NONE;
		
		_notification.UserInfo				=	_userInfo;
		_notification.iOSProperties			=	_iOSProperties;
		_notification.AndroidProperties		=	_androidProperties;
		
		return _notification;
	}

	/// <summary>
	/// On a successful login the composer opens; on error nothing happens.
	/// </summary>
	private void onTwitterLoginFinished(TwitterSession _session, string _error)
	{
		if(string.IsNullOrEmpty(_error))
		{
			showTweetComposer();
		}
	}

	private void showTweetComposer()
	{
		NPBinding.Twitter.ShowTweetComposerWithScreenshot(
			Str.New(
				LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_twitter_message),
				GameManager.instance.snsLink
			), 
			delegate(eTwitterComposerResult _result)
			{
			}
		);
	}
}
