// The ritual secret, found in a level, shown as a star in the menu, kept in the save.
using System;
using UnityEngine;
using Xunit;

public class SecretTests
{
    [Fact]
    public void Ritual_ThirtySecondsLookingItsWayRevealsAndKeepsTheSecret()
    {
        // Loads the swamp world's sidedrop level; the reveal object does not exist until the
        // ritual is complete.
        Game.Level("swamp", "sidedrop");
        GameObject reveal = GameObject.Find("RitualReveal");
        Assert.Null(reveal);
        // Walks six units up and six right, turns the look once with the mouse, then stays idle
        // for 1700 frames, which is still short of the reveal.
        Game.Play("UpArrow *60", "RightArrow *60", "Mouse_X=0.6,Mouse_Y=0.4", "*1700");
        Assert.Null(GameObject.Find("RitualReveal"));
        // getSecretUnlocked reads 0 while the secret is locked and 1 once it is found.
        Assert.Equal(0, GameManagerScript.getSecretUnlocked("RITUAL"));
        // 150 more idle frames cross the threshold, so the reveal appears and the unlock is
        // recorded in the same stretch.
        Game.Play("*150");
        Assert.NotNull(GameObject.Find("RitualReveal"));
        Assert.Equal(1, GameManagerScript.getSecretUnlocked("RITUAL"));

        Game.Play("Q", "", "*5");
        var menu = UnityEngine.Object.FindObjectOfType<MainMenuScript>();
        // Stars are numbered from one, in the order of the world's secrets array, so the first
        // secret maps to "star1".
        int star = Array.IndexOf(menu.menusHashtable["swamp"].secrets, "RITUAL") + 1;
        Assert.True(GameObject.Find("star" + star).GetComponent<Renderer>().enabled);

        // Builds a fresh game instance and reaches its types by name through reflection, so the
        // star can only be lit from the saved unlock.
        var again = new Restarted();
        var game = again.Type("GameManagerScript");
        // Both statics are set before the main menu loads, because the menu reads them when it
        // opens.
        game.GetField("currentWorld").SetValue(null, "swamp");
        game.GetField("toWorldMenu").SetValue(null, false);
        again.Unity("Application").GetMethod("LoadLevel").Invoke(null, new object[] { "mainmenu" });
        again.Play("*5");
        Assert.True(again.Find("star" + star).GetComponent("Renderer").enabled);
    }

    [Fact]
    public void Secret_NotFoundShowsDark()
    {
        var menu = Game.Menu();
        // Opens the city world's entry; its first secret is still locked, so its dark star shows
        // and the lit one stays hidden.
        Game.Play("AndroidSubmit", "");
        string secret = menu.menusHashtable["city"].secrets[0];
        Assert.Equal(0, GameManagerScript.getSecretUnlocked(secret));
        Assert.True(GameObject.Find("star1Dark").GetComponent<Renderer>().enabled);
        Assert.False(GameObject.Find("star1").GetComponent<Renderer>().enabled);
    }
}
