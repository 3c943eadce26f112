/// <summary>
/// Holds the game's English text, including the opening story, skill, hero, artifact and monster
/// names, descriptions, hero ending stories, menu labels, tutorial hints, shop and reward messages,
/// in one static string array with no keys, so each text is identified only by its position.
/// Inserting, removing or reordering an entry shifts the index of every later entry, so a change
/// must add at the end or keep all existing positions. Repeated texts such as "Cancel", "Later" or
/// "Stage " each keep their own slot and must not be merged. The empty constructor adds nothing,
/// because the array belongs to the type rather than to an instance.
/// </summary>
public class Language_0_Enlgish {

	/// <summary>
	/// Does nothing; the text lives in the static array, so no instance has to be created to read
	/// it.
	/// </summary>
	public Language_0_Enlgish() {
		//ctor
	}

	/// <summary>
	/// Filled once, in the order written, when the type initializes. Neighbouring groups line up
	/// with each other: the 29 ending passages run in the same hero order as the 29 hero names that
	/// follow "Blocked", and the ten regular-monster and boss-monster descriptions pair up with the
	/// ten Chimaera, Dragon and ring names. Many entries are fragments with leading or trailing
	/// spaces or "\n" that sit beside numbers or other entries, so that whitespace is part of the
	/// text. Entries with "{0}" or "{1}" follow the string.Format composite syntax, where the
	/// number in braces is the zero-based argument position.
	/// </summary>
	public static string[] strings = new string[] {

		"Once upon a time, in a peaceful kingdom, there was a great wizard who had mysterious powers. She protected the kingdom with her 12 apostles.", "One day, the king suddenly passed away and the people have grieved in great sorrow. A few days later, the great wizard and her apostles disappeared from the kingdom, leaving the land without a protector. Hordes of bloodthirsty monsters came, lead by an evil demonlord, and raided the helpless people.", "In the chaos and despair, a legend began to circulate: \"some day, a hero who posses the artifacts of the great wizard will arise, slay the demonlord, and return peace to the kingdom.\"", "The people held on to the legend, praying it come true. And so they wait even now for the legendary hero to save them all.", "Heal","Healing Aura","Power Strike","Lightning","Bleed","Poison","Reflect","Stun","Block","Shield","Protection","Shackle","Holy Aura","Shield","Judgement","Transfusion","Curse","Vengeance","Back Stab","Chant","Trick","Cooking",
		" skill : ","\n level : "," - last stage : ","\n\n Clear stage ", " with\n", "\n to unlock this hero.", "Increase damage : ", "Increase survivability : ", "Increase critical hit chance : ", "Increase health recovery bonus after each battle : ",
		" NEED MORE CREDIT", "CREDIT" , "VICTORY!", "GAME OVER", " credit earned.",
		"Argh! The Demonlord fell to the ground screaming terribly in agony, and there stood the Novice.\n\nBut he was no longer a novice. The battles against countless enemies had made him a strong warrior, the legendary hero.",
		"Argh! The Demonlord fell to the ground screaming terribly in agony, and there stood the Warrior.\n\nSeeking even stronger enemy, he remained on the battlefield and continued fighting. No one had heard about him anymore.",
		"The Demonlord had fallen and his monsters were scattered. The Soldier was the only one who was standing in the middle of the battlefield.\n\nFor being the bravest soldier leading the battle in the frontlines, he was entitled as the greatest military commander of the kingdom. He continued leading his army until his death, and led countless battles to victory.",
		"The hero's axe pierced the heart of the demon, silencing it forever. \"Is that bastard finally dead?\" The Barbarian asked between breaths.\n\nHe had come to this far away land to fight this monsterous enemy but now that it was over, he was unsatisfied. He needed an even stronger enemy, an even stronger opponent to test his strength against, and so the Barbarian left with the Hunter for another journey.",
		"The Demonlord had fallen and his monsters were scattered. The Monk was the only one who was standing in the middle of the battlefield.\n\nPeople praised him for saving the kingdom with no weapon. The Monk remained in the kingdom teaching how to fight to his disciples for the future invasion.",
		"The hero's fist pierced the heart of the demon, silencing it forever. \"Is he finally dead?\" The Fighter asked between breaths.\n\nHe had joined the battle to test his strength, but with no more enemy to test his fists against, he left for another journey for training.",
		"Argh! The Demonlord fell to the ground screaming terribly in agony, and there stood the Sorcerer.\n\nThe intelligence he gained after countless battles against demons led him close to the Great Wizard's wisdom. The Sorcerer continued his fights seeking the truth behind the Great Wizard.",
		"The Demonlord had fallen and his monsters were scattered. The Priest was the only one who was standing in the middle of the battlefield.\n\nPeople praised him for saving the kingdom with his sacred powers. The Priest remained in the kingdom helping poeple to rebuild the kingdom.",
		"Argh! The Demonlord fell to the ground screaming terribly in agony, and there stood the Warlock.\n\nHis black magic destroyed the evil hordes saving thausands of lives, but people still feared the dark power. The Warlock disappeard from the kingdom and never came back.",
		"The Demonlord had fallen and his monsters were scattered. The Alchemist was the only one who was standing in the middle of the battlefield.\n\nShe had realized the mysteries of the world that was hidden behind the shadow of the evil Demonlord. With her great wisdom and knowledge, she contributed greatly to the world for her entire life.",
		"The hero's spell pierced the heart of the demon, silencing it forever. \"Is he finally dead?\" The Wizard asked between breaths.\n\nThe battle against the Demonlord led her to the truth of the Great Wizard, and she disappeard with her apostles as the Great Wizard did in the past.",
		"Argh! The Demonlord fell to the ground screaming terribly in agony, and there stood the Archer.\n\nShe had become master at her skills after a long fight, but she wans't satisfied enough. For perfecting her skills, she left the kingdom for another battle.",
		"Argh! The Demonlord fell to the ground screaming terribly in agony, and there stood the Hunter.\n\nShe had become more bloodthirty then ever after the countless battles she had been through. She needed an even stronger enemy, an even stronger opponent to test her strength against, and so the Hunter left with the Barbarian for another journey.",
		"The Demonlord had fallen and his monsters were scattered. The Ranger was the only one who was standing in the middle of the battlefield.\n\nShe was entitled the greatest leader of the rangers for protecting the kingdom and the people. With her royal followers, she went on hunting the remaining monsters.",
		"Argh! The Demonlord fell to the ground screaming terribly in agony, and there stood the Sniper.\n\nNo one had seen her after the great battle. There was only a rumor that she became an assassin.",
		"The hero's dagger pierced the heart of the demon, silencing it forever. The Assassin stood in front of the fallen demonlord.\n\nThe legend says that she was the strongest among all heroes, but no one had seen her face nor her name.",
		"The Paladin's hammer smashed the Demonlord into pieces. The Demonlord had fallen. Others in the battlefield praise him highly calling him, a hero.\n\nThe Paladin has successfully carried out his mission by killing the Demonlord, but he felt the presence of greater evil is waiting for him somewhere in the battlefield. Without hesitation, he continued his mission to find the evil and put an end to it.",
		"The Knight's sword pierced the heart of the demon, silencing it forever. The Demonlord fell to the ground screaming terribily in agony. Others in the battlefield praise him highly calling him, a hero.\n\nThe Demonlord was dead, but the Knight felt his battle wasn't over. Looking for the ultimate battle, he disappeared from the sight.",
		"The Valkyrie's spear pierced the heart of the demon, silencing it forever. The Demonlord had fallen. Others in the battlefield praise her highly calling her, a hero.\n\nThere were no enemy left in the battlefield, but the Valkyrie stayed in the battlefield and gathered other heroes for the ultimate battle to come. \"this is only the beginning.\"",
		"The Necromancer's black spell tore through the Demonlord's body from the inside out. The Demonlord had fallen. Others feared the power of darkness, but still called him, a hero.\n\nThe necromancer stood alone in the empty battlefield. Others never knew that he's waiting for the ultimate battle against the greater evil.",
		"The Witch Doctor's curse finally silenced the heart of the demon. The Demonlord had fallen. Others praised the stranger from a distant land as a hero.\n\nAfter defeating the evil Demonlord, the Witch Doctor went on his journey, the journey to the ultimate battle against greater evil.",
		"The Warchief's Giant Axe sliced the Demonlord into halves. As he roard his victory, others followed.\n\nThe Warchief gathered survived heroes and told them, \"Don't be so naive. Prepare for the real war!\"",
		"The Theif's dagger slitted neck of the Demonlord deeply into the throat. The Demonlord had fallen. Others in the battlefield praise her highly calling her, a hero.\n\nAfter defeating the evil Demonlord, the Theif spent her days at the tavern. She kept drinking telling others, \"The real fight hasn't even begun yet.\"",
		"The Bard's beautiful voice finally put an end to the war against the Demonlord. The Demonlord had fallen. Everyone in the battlefield rejoiced and sung the song of victory.\n\nAfter the Demonlord was gone, people sometimes had seen the Bard in the taverns singing about the greater darkness that is to come and light of dawn is again vanishing.",
		"The Joker's mysterious tricks finally caused the Demonlord to fall. The Demonlord had fallen, and the Joker vanished from the sight.\n\nPeople of the Kingdom tried to look for the new hero to reward him, but he was never found. There was only a rumor that he would only return when the ultimate battle is begun.",
		"The Demonlord kneeled before the Chef's mastery of cooking. \"What would you like for dessert?\" The Demonlord was silent.\n\nAfter the Demonlord was defeated, the Chef continued working on her delicate masterpieces in her kitchen as if nothing had happened.",
		"The Plumber came out of the pipe and jumped on the Demonlord's head 3 times. The Demonlord started to spin and died in pain. The newborn hero shouted for joy,\"Mamma Mia!\"\n\nAfter the war, the Plumber was gone. It is told that he was gone to save a princess of the another kingdom in the other side of the world. Others believed that he would return when the war against the greater evil begins.",
		"\"Zapzap!\" The BitMan's shot pierced through the Demonlord's heart. The Demonlord fell before him and he did his victory pose for joy.\n\nAfter the war, the BitMan went on his journey to destroy other 7 Demons in the world. He knew his Bitbuster will never rest before he stands against the greater evil that has not yet appeared.",
		"\"Clack!\" The CraftMan put his last block on the Demonlord and he was shattered in pieces. The Demonlord was finally dead. Out of joy, the CraftMan jumped over and over.\n\nAfter the war, the CraftMan helped people to rebuild the kingdom. Others believed that he would return to the battlefield when the ultimate battle begins.",
		"Blocked",
		"Novice","Warrior","Soldier","Barbarian","Monk","Martial Artist","Sorcerer","Priest","Warlock","Alchemist","Wizard","Archer","Hunter","Ranger","Sniper","Assassin","Paladin","Knight","Valkyrie","Necromancer","Witch Doctor","Warchief","Thief","Bard","Joker","Chef","Plumber","BitMan","CraftMan",
		"Sword of the Apostle","Guntlet of the Apostle","Breastplate of the Apostle","Helm of the Apostle","Boots of the Apostle",
		"Sword of the Great Wizard","Guntlet of the Great Wizard","Breastplate of the Great Wizard","Helmof the Great Wizard","Boots of the Great Wizard",
		"Giant's Heart", "Amulet of Recovery", "Amulet of Regeneration", "Steel Breaker", "Bag of Greed", "Chest of Greed",
		"Chimaera's Tooth","Chimaera's Horn","Chimaera's Claw","Dragon's Tooth","Dragon's Horn","Dragon's Claw","Ring of Holiness","Ring of Blade","Ring of Time","Mysterious Clock",
		"Increases damage against regular mosnters.","Increases chance to deal critical damage against regular monsters.","Reduces damage from regular monsters.","Increases chance to counterattack against regular monsters.","Increases chance to dodge attacks from regular monsters.",
		"Increases damage against boss mosnters.","Increases chance to deal critical damage against boss monsters.","Reduces damage from boss monsters.","Increases chance to counterattack against boss monsters.","Increases chance to dodge attacks from boss monsters.",
		"Increases health.","Increases health recovery bonus after each battle.","Regenerates more health over time.","Ignores enemy's damage reduction.","Increases the amount of credits that drops from regular monsters.","Increases the amount of credits that drops from boss monsters.",
		"Regenerates health when attacking regular monsters.","Reflects some of the damage dealt by regular monsters.","Deals damage over time against regular monsters.",
		"Regenerates health when attacking boss monsters.","Reflects some of the damage dealt by boss monsters.","Deals damage over time against boss monsters.",
		"Regenerates extra health when using skills.","Deals extra damage when using skills.","Extends the duration of skill effects.","Reduces skill cooldowns.",
		"Beast Flower","Mutant Turtle","Ent","Beholder","Golem","Giant","Werewolf","Dryad","Scolpionman","Lizardman","Yeti","Minotaurs","Tressym","Wyvern","Owlbear","Griffin","Chimaera","Dragon","Zombie","Skeleton","Hellhound","DeathKnight","Wrath","Demonlord","Medusa","Ettin","Shadow Knight","Orc Warchief","Spider Queen","The Fallen","Forest Wyrm","Kraken","Jack o' Lantern","Stone Wyrm","Sea Wyrm","Earth Elemental","Lich King","Sky Elemental","Death Dragon","Fire Elemental",
		"Skip", "Timing Hero", "- Touch to start -", "Hero Select", "Artifacts", "Select", "Back", "Artifacts List",
		"\n\nLevel : ","Defeat boss monsters with various heroes to get new artifacts.","Upgrade","Damage","Health","Critical Hit Chance","Health Regeneration","Battle!",
		"Stage ",
		"Upgrade","Pause","Continue",
		"Stage "," Clear!","New Hero Unlocked!","Artifact Slot Unlocked!","Select an Artifact", "Oops! Not Enough Slots…","Select One to Discard","New Artifact Unlocked","Artifact Upgraded",
		"Artifact Slot Maxed Out!","1 More Boss Monster to Defeat to Unlock Next Slot."," More Bosses Monsters to Defeat to Unlock Next Slot.",
		"V I C T O R Y","O V E R K I L L!","COUNTERATTACK NOW!","R A G E !!!"," Cr","credit : ",
		"- Tutorial -","Tap the sword button to attack.","Tap up/down/left buttons to dodge.","Swipe the screen rapidly to counter attack.",
		"Tap the icon below to use skills.","Careful!\nBoss monsters can hit multiple times at once.","Share Your Victory!",
		"Congratulations. You've defeated the boss monster. Why don't you brag about it to your friends?\n\n(rewards : "," Cr)","Share on\nFacebook","Share on\nTwitter",
		"No","Share Your Victory on Facebook!","Share","Not Now",
		"- Posting Result -","Login failed.","Cancelled.","Posting Successful.","Posting Failed.","Request Proceeded.",
		"- Please Wait… -",
		"Skip","I just won the battle against the boss monster! 8-BIT RETRO RPG with thrilling controls! [Timing Hero] ",
		"Brag about what you've just got to friends on Facebook!","Friends, I've just got "," Gems in [Timing Hero] - the 8-BIT RETRO RPG with thrilling controls! ",
		"What do you think of our game?","Thank you for your time for playing our game! We want to know if you are having fun or not. \n\n(rewards : "," Cr)",
		"It's fun!","It's boring...","Please Rate Our Game","We appriciate all your time and consideration. Your rating will be invaluable to us.",
		"Rate","Later",
		"You Can Be Stronger!","Do not give up! You could have won if you were a bit stronger! If you are having a hard time, why don’t you buy some Gems and become even much stronger?",
		"Buy","No",
		"Introduce To Friends","Are you enjoying our game? If so, Are you enjoying fun? If so, introduce the game to 2 of your friends in 3 days and get some free stuff!\n\n(rewards : ","Cr)",
		"Yes","No",
		"Purchase Successful","Share with friends and get 10% bonus Gems!","Share on\nFacebook",
		"Later",
		"You Need More Credits","Pay ♦ "," instead of "," Credits.",
		"You Need an Heart"," instead of ♥ 1.",
		"You Need More Slots"," to get an additional slot.",
		"Unlock a Hero"," to unlock a new hero.",
		"Yes","Later",
		"Not Enough Gems",
		"Mysterious Shop",
		"Pile of Gems","Bag of Gems","Sack of Gems","Box of Gems","Chest of Gems","Vault of Gems",
		"Pile of Credits","Bag of Credits","Chest of Credits",
		"Pile of Hearts","Bag of Hearts","Chest of Hearts",
		"Close","- Purchasing Gems will remove Ads. -",
		"Bonus","Unlimited","\n\n This hero can only be unlocked\n with ♦.",
		"Unlock",
		"FREE BONUS","Watch a short commercial, and get some free Credits! You get the Credits when you clear the stage.\n(There is also a surprise gift!)",
		"Watch a short commercial, and get a free heart!\n(Only if you don't have one.)",
		"Watch a short commercial, and get a random buff.\n(Only if you don't already have one.)",
		"Credits","Heart","Buff",
		"Later"," Credits recieved.","Gem(s) recieved.","1 Heart recieved."," Hearts recieved.",
		" Gained damage buff."," Gained health buff.","A surprise gift has arrived!",
		"Mysterious Shop",
		"Get Free Bonus","Select","Discard",
		"Continue",
		"Tutorials",
		"How to Attack","How to Dodge","How to Counterattack",
		"How to Use Skills",
		"How to Dodge Combo Attacks","Close",
		"Give Up","[ ! ] This game does not save any data in the server.\nIf you remove the game, all your data will be lost.",
		"# The Credits can only be used for the current hero.","# The Artifacts gives permanent effects to all your heroes.",
		"Hearts are fully restored! Prepare for battle!", "Time to battle!", "Please come back! An epic battle awaits you!", "The kingdom needs a hero now!",
		"- Save Data -", "Save", "Load", "Cancel",
		"[ ! ] Do not close the application or disconnect from the network.",
		"- Wating for Result... -", "Cancel",
		"- Load Data -", "Load", "Cancel",
		"[ ! ] All your current progress will be lost.",
		"Game Saved.", "Failed.", "Game Loaded.","Failed.",
		"- Input the Serial Number on your Coupon -", "Confirm", "Cancel",
		"- Wating for Result... -", "Cancel",

		"{1} Gems Recieved.", "{1} Heart(s) Recieved.", "Advertisements Removed.", "Hero {1} Unlocked.",
		"Failed to Receive the Rewards.", "Too Fast", "Too Slow", "Gems required to unlock the next slot : ",
		" - Rating : ",

		"Daily Bonus", "Tap the sword button to attack monsters.", 

		//Daily Bonus Tips
		"Attacking mindlessly doesn’t grant you a chance to dodge.", "Boss monster’s combo attack have a certain rhythm.",
		"Try to memorize the pattern of the combo attack.", "Watch out for the enemies that move back in circle to attack.",
		"Dodge diagonal attacks by moving to the opposite direction.", "Dodge vertical attacks by moving backward. ",
		"Use your skill to recover health.", "Take advantages of your skill as often as possible.",
		"The timing has to be correct to dodge.", "The moving direction has to be correct to dodge.",
		"Watch a short commercial, and get free stuff such as credits, hearts and buffs.", "Attacking enemies when they appear deals extra damage.",
		"Dodging on the perfect timing grants you more counterattack chances.", "Swipe the screen rapidly when you counterattack.", 
		"Successful counterattack grants you free hits on the enemy.",
		"Some heroes can be unlocked by clearing certain stages.", "All the heroes have different attributes and abilities.",
		"Some heroes have 2 skills.",
		"Collect new artifacts by defeating boss monsters.", "Number of artifacts in possession cannot exceed the number of slots.",
		"You can purchase artifact slots with Gems.",
		"You can unlock certain heroes with Gems.", "You can purchase more hearts with Gems.", "You can purchase more credits with Gems.",
		
		//Mode Select
		"Classic Mode", "Colosseum", "Raid",
		"At least 3 heroes needed.",
		"3 heroes who cleared stage 40 needed.",

		//Summon Card
		"\n\n This hero can only be unlocked with summon-cards. Play colosseum to get cards.\n\n {0} summon-cards : {1}ea", 
		"\n\n This hero can only be unlocked with summon-cards. Play colosseum to get cards.\n\n {0} summon-cards : {1}ea", 

		//Scroll - damage max level
		"Damage Max Up Scroll", 
		"You have {0} scroll(s). Use one to unleash damage max level to +5?", 
		"You have no scroll. You can unleash damage max level with scrolls.", 

		//Scroll - damage level
		"Damage Level Up Scroll",
		"You have {0} scroll(s). Use one to upgrade damage level to +10?", 
		"You have no scroll. You can upgrade damage level with scrolls.", 

		//Scroll - health max level
		"Health Max Up Scroll",
		"You have {0} scroll(s). Use one to unleash health max level to +5?", 
		"You have no scroll. You can unleash health max level with scrolls.", 

		//Scroll - health level
		"Health Level Up Scroll",
		"You have {0} scroll(s). Use one to upgrade health level to +10?", 
		"You have no scroll. You can upgrade health level with scrolls.", 

		//Scroll
		"There is no scroll. Play Raid to get scrolls.", 
		"Use", 

		//Scroll - out of limit
		"The damage level is already maxed out.", 
		"Use the Scroll of Overpowered Maximum Damage to increase the damage beyond the limitation.", 
		"The health level is already maxed out.",
		"Use the Scroll of Overpowered Maximum Health to increase the health beyond the limitation.", 

		//Mode Unlock
		"Colosseum Unlocked!", "Raid Unlocked!",

		//Select
		"Party", "Waiting",

		//Locked
		"Locked", 

		//Honor
		"Honor", "Honor", "Medal", "Medals", 

		//Ready
		"Colosseum & Raid are ready.", 
		"Today's Heroes", "+100% damage bonus in Colosseum and Raid today.",

		//Party
		"You need 3 heroes in your party to start the battle.", 
		"{0} heroe is resting.", "{0} heroes are resting.",
		"Do you want to immediately recover the hero?", "Do you want to immediately recover the heroes?",

		//Result - Victory or Exit
		"V I C T O R Y", "Colosseum Result",

		//Result - Card
		"Summoning Card recieved.", "Summoning Cards recieved.",
		"You have collected all {0} cards!",

		//Result - Honor - Victory
		"+{0} honor recieved.",

		//Result - Honor - Exit
		"+{0} honor recieved.",

		//Result - Honor - Ten time win
		"Random Bonus!",

		//Result - Gem
		"Scroll", "Gem",

		//Result - Medal
		"+{0} medal recieved.", "+{0} medals recieved.",

		//Result - Medal - not enough
		"You need {0} more card.", "You need {0} more cards.", 

		//Result - Medal - no more hero
		"You have already collected all the {0} cards.",
		"You have already collected all the hero cards.",

		//Tutorial - hero
		"Touch here to select a hero. You can see other heroes by dragging them here.",

		//Tutorial - artifact
		"Touch here to open your Artifact List. Artifacts can be obtained throughout the battles, and they have effects on all the heroes you have.",

		//Tutorial - Upgrade
		"Touch here to open your Upgrade Screen. You can upgrade your heroes to prepare for the battles.",

		//Tutorial - Artifact - Select
		"Touch here to select an artifact. You can see the details about the selected artifact.",

		//Tutorial - Upgrade - Select
		"Touch here to select an attribute to upgrade.",

		//Tutorial - Upgrade - Upgrade!
		"Touch here to upgrade the selected stat. Credits required can be obtained throughout battles.",

		//Tutorial - Battle
		"Touch here to start the battle. Touch it now!",

		//Tutorial - Select - Party
		"Here are the heroes you have selected to be in your party. Touch a hero to remove the hero from the party.",

		//Tutorial - Select - Unselected
		"Here are the heroes prepared for battle. Touch a hero to add the hero to the party.",

		//Tutorial - Select - Change
		"Touch here to add or remove the selected hero.",

		//Tutorial - Select - Battle
		"Touch here to start the battle. You must have 3 heroes in the party.",

		//Tutorial - Mode - Colosseum
		"In the Colosseum, you will fight against other heroes.", 
		"Unlike monsters, enemy heroes can use hero skills against your hero. Enemy skills can be neutralized with certain hero skills.",

		//Tutorial - Mode - Colosseum - Change
		"Touch here to switch your hero. Awaiting heroes also recover from the skill cooldowns.", 

		//Tutorial - Mode - Raid
		"In the Raid, you will fight against legendary boss monsters.", "The ledendary boss monsters can use 3 different skills against you. You can neutralize their skills using certain hero skills.", 

		//Tutorial - Mode - Raid - Change
		"Touch here to switch your hero. Awaiting heroes also recover from the skill cooldowns.", 
		"[ ! ] You can continue your battles in Raid. Legendary boss monsters don't restore their health for a day, so that you can challenge them more than once during the day.", 
		
		//Maximum Damage Increase Unlocked!
		"Maximum Damage Level has increased!",

		//Damage Level increased by 10
		"Damage Level has increased by 10.",

		//Maximum Health Increase Unlocked!
		"Maximum Health Level has increased!",

		//Health Level increased by 10
		"Health Level has increased by 10!", 

		//Tutorial - Dodge 2
		"Or force touch the screen to counter attack.",

		"Starter Package",
		"Unlimited Package",
		"Overpower Package",

		"Starter\nPackage",
		"Unlimited\nPackage",
		"Overpower\nPackage",
		
		"1. Get 200 Gems\n(+ 185% bonus)\n\n2. + Remove Ads\n\n3. + Get 3 Artifacts",
		"1. Get 1,000 Gems\n(+ 105% bonus)\n\n2. + Remove Ads\n\n3. + Get Unlimited Hearts\n\n4. + Unlock 5 Artifact Slots",
		"1. Get 6,000 Gems\n(+ 90% bonus)\n\n2. + Remove Ads\n\n3. + Get 6 Lv Up Scrolls\n\n4. + Get 12 Max Lv Up Scrolls",

		"Purchase", "Close",

		"Never Show Again",

		"{0} Purchased.", "Today's hero you can get",

		"All Heroes",

		"1. Get 200 Gems\n(+ 185% bonus)\n\n2. + Get 3 Artifacts",
		"1. Get 3,000 Gems\n(+ 400% bonus)\n\n2. + Unlock 5 Artifact Slots",
		"1. Get 6,000 Gems\n(+ 90% bonus)\n\n2. + Get 6 Lv Up Scrolls\n\n3. + Get 12 Max Lv Up Scrolls",
	};

}
