/*
 * Star-rating popup: tapped stars fill up, and rating sends low scores to an email draft and
 * higher ones to the store page, logging each choice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RateScript : BasePanel {

    public string rateUsURL = "market://details?id=com.zalvovo.android.xmas.tattoo";
    /// <summary>
    /// Stays at 1 until a star is clicked, so rating right away counts as one star and opens email.
    /// </summary>
    private int currentStars = 1;
    List<GameObject> stars;
    public GameObject starsRoot;
    public Texture emptyStar;
    public Texture fullStar;


    void Start()
    {
        // Populate the star list
        stars = new List<GameObject>();
        foreach (Transform star in starsRoot.transform)
            stars.Add(star.gameObject);
        currentStars = 1;
    }

    void DisableAll()
    {
        foreach (GameObject star in stars)
            star.GetComponent<UITexture>().mainTexture = emptyStar;
    }

    void Enable(int count)
    {
        DisableAll();
        for (int i=0; i < count; i++)
            stars[i].GetComponent<UITexture>().mainTexture = fullStar;
    }


    /// <summary>
    /// Star objects must be named by their count; clicking the one named 3 fills stars 0 through 2
    /// and stores 3.
    /// </summary>
    public void btnStarClicked(GameObject star)
    {
        int count = int.Parse(star.name);
        Enable(count);

        currentStars = count;
    }

    public void btnNotNow()
    {
        UniversalAnalytics.LogEvent("Feedback", "Not Now", "Button Clicked", 0);
        GameNavigationController.Instance.PopMenu();
    }

    public void btnRate()
    {
        GameNavigationController.Instance.PopMenu();
        // Ratings of 1 or 2 go to email, 3 and up to the store.
        if (currentStars <= 2)
        {
            UniversalAnalytics.LogEvent("Feedback", "Rate", "Email", 0);
            SendEmail();
        }
        else
        {
            UniversalAnalytics.LogEvent("Feedback", "Rate", "Store", 0);
            Application.OpenURL(rateUsURL);
        }
    }

    void SendEmail()
    {
        string email = "info@quanomex.com";
        string subject = MyEscapeURL("Deficiencies in Xmas Tattoo Maker");
        string body = MyEscapeURL("Hello! Following is what is think can improve the game Xmas Tattoo Maker\n");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
