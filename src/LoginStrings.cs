/*
 * Holds the player-facing login, registration, child-account and connectivity messages as
 * LocaleString fields, each seeded with default English text through its constructor. Other
 * screens read them through UiLogIn.GetStrings() or ObjRefManager's _UiLogIn._Strings. They either
 * call GetLocalizedString() on a field or pass its _ID and _Text to a dialog's SetTextByID. The
 * class has no behavior of its own, so renaming or removing a field breaks every screen that
 * refers to it by name.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// Marked serializable so Unity saves these public fields with the object that holds an instance.
/// Values set in the Inspector then replace the defaults written here, so editing a default alone
/// may not change what players see.
/// </summary>
[System.Serializable]
public class LoginStrings
{
	public LocaleString _InvalidUserName		= new LocaleString(" User Name is not valid. Please try again.");
	public LocaleString _InvalidPassword		= new LocaleString(" Password is not valid. Please try again.");
	public LocaleString _InvalidPlayerName		= new LocaleString(" Player Name is not valid. Please try again.");
	public LocaleString _InvalidFirstName		= new LocaleString("Please enter first name.");
	public LocaleString _InvalidLastName		= new LocaleString("Please enter last name.");
	public LocaleString _InvalidChildName		= new LocaleString(" Child name is not valid. Please try again.");
	public LocaleString _InvalidEmail			= new LocaleString(" Invalid Email.  Please try again.");
	public LocaleString _Error					= new LocaleString(" Error occurred! Please try again.");
	public LocaleString _DuplicateUserName		= new LocaleString(" User name already exists!");
	public LocaleString _DuplicateEmail			= new LocaleString(" Email is already in use!");
	public LocaleString _InvalidDOB				= new LocaleString(" Birth Date is not valid! Please try again.");
	public LocaleString _ProviderError			= new LocaleString(" Signature is not valid!");
	/// <summary>
	/// Shown by UiChildLogIn when Add Player is pressed while its menu already holds _MaxNumChild
	/// or more entries.
	/// </summary>
	public LocaleString _NumChildError			= new LocaleString(" Sorry, You cannot add anymore children.");
	public LocaleString _SuccessfullyAdded		= new LocaleString(" Child added successfully! ");
	public LocaleString _PasswodRecoverSuccess  = new LocaleString(" Your password has been sent to the email address. ");
	public LocaleString _PasswodRecoverFailed	= new LocaleString(" The email provided is not valid!");
	public LocaleString _ParentLoginFailed		= new LocaleString(" The user name and password do not match, check and re-enter to login successfully.");
	/// <summary>
	/// The text carries the literal token {name}, and nothing in this class fills it in, so whoever
	/// displays it has to replace it with the child's name.
	/// </summary>
	public LocaleString _ChildNameExist			= new LocaleString(" Child with {name} name already exists!");
	/// <summary>
	/// Shown by both child screens when a parent's child list is null or empty; closing that dialog
	/// leads to the add-child screen.
	/// </summary>
	public LocaleString _NoChildExist			= new LocaleString(" You dont have a child, please add at least one child to play the game.");
	public LocaleString _ProductUpdateMustUpgrade = new LocaleString(" Please update the game in order to play.");
	public LocaleString _ProductUpdateUpgradeRecommended = new LocaleString(" You need to update the game in order to play!");
	public LocaleString _NoGuestUserPresent		= new LocaleString(" There has been no guest data created on this device.");	
	public LocaleString _InvalidPasswordLength	= new LocaleString(" The pasword provided should have at least six characters.");
	public LocaleString _InvalidDate			= new LocaleString(" Please enter Date Of Birth");
	/// <summary>
	/// Title and body for the lost-connection dialog. The child screens pass _NoNetworkMsg's _ID
	/// and _Text to SetTextByID instead of calling GetLocalizedString.
	/// </summary>
	public LocaleString _NoNetworkTitleMsg		= new LocaleString("Connection Error!");
	public LocaleString _NoNetworkMsg			= new LocaleString("Oops, you have lost connection to the server! Please check your connection and tap retry to try again.");
	public LocaleString _DownloadHyperBlastTxt	= new LocaleString("Hyper Blast 2 now available in the app store. Please connect to the app store to download it.");
	public LocaleString _WhyToRegister			= new LocaleString("Need to add the valid string here.");
	public LocaleString _WhyRegisterHeader		= new LocaleString("Why Register");
	public LocaleString _ErrorTitleMessage		= new LocaleString("Error!");
	public LocaleString _TermsConditionsMsg		= new LocaleString("You need to agree to our terms and conditions before registering or you can play as a Guest.");
	public LocaleString _RegisterSuccessfulMsg	= new LocaleString("An email has been sent to your parent. Play now while your parent approves this account!");
	public LocaleString _AccountDeletedMsg		= new LocaleString("Your account has been deleted. You can continue to play as a Guest.");
}
