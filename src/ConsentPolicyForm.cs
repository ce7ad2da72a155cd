/*
 * The privacy consent form of the Menu scene. EeaLocation reads the device's region and keeps in
 * GeneralSettings.europeanEconomicArea 0 for a player in the European Economic Area and 1 for any
 * other, so MenuController opens the form only for an EEA player who has not answered
 * (consentStatus 0). The yes and no buttons save consentStatus 1 or 2 and close the form, which
 * lets MenuController.SetAwake go on.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ConsentPolicyForm : MonoBehaviour
{
	private static readonly string[] eeaRegions = { "AT", "BE", "BG", "CY", "CZ", "DE", "DK", "EE", "ES", "FI", "FR", "GR", "HR", "HU", "IE", "IS", "IT", "LI", "LT", "LU", "LV", "MT", "NL", "NO", "PL", "PT", "RO", "SE", "SI", "SK" };

	public GameObject policyHolder;

	public void EeaLocation()
	{
		bool isInEea = Array.IndexOf(eeaRegions, RegionInfo.CurrentRegion.TwoLetterISORegionName) >= 0;
		GeneralSettings.europeanEconomicArea = isInEea ? 0 : 1;
		PlayerPrefs.SetInt(GeneralSettings.europeanEconomicAreaString, GeneralSettings.europeanEconomicArea);
	}

	public void OpenConsentPolicyForm()
	{
		policyHolder.SetActive(true);
	}

	public void ConsentYes()
	{
		SaveConsent(1);
	}

	public void ConsentNo()
	{
		SaveConsent(2);
	}

	private void SaveConsent(int status)
	{
		GeneralSettings.consentStatus = status;
		PlayerPrefs.SetInt(GeneralSettings.consentStatusString, status);
		PlayerPrefs.Save();
		policyHolder.SetActive(false);
	}
}
