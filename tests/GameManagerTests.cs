/*
 * Checks GameManager's form switching in a full GameSession: what LastForm records, when the old
 * form is hidden, and that assigning the form already shown does nothing while ForceActiveForm
 * runs the switch again.
 */
using UnityEngine;
using Xunit;

public class GameManagerTests
{
    [Fact]
    public void SwitchingSetsNextFormBeforeAndLastFormAfterTheOldFormLeaves()
    {
        using var game = new GameSession();
        game.EnterGame();
        GameManager gm = GameManager.Instance;
        var picker = (SelectThamNgoVoCongForm)gm.FormDictionary[FormName.SelectThamNgoVoCongForm];

        // Leaving HomeForm records it as LastForm and deactivates its object.
        gm.ActiveForm = FormName.ThamNgoForm;
        Assert.Equal(FormName.HomeForm, gm.LastForm);
        Assert.False(gm.FormDictionary[FormName.HomeForm].gameObject.activeSelf);

        // ThamNgoForm keeps the picked skills only when it hands over to the picker.
        picker.listSelected.Add(7);
        gm.ActiveForm = FormName.SelectThamNgoVoCongForm;
        Assert.Contains(7, picker.listSelected);
        gm.ActiveForm = FormName.ThamNgoForm;
        Assert.Equal(FormName.SelectThamNgoVoCongForm, gm.LastForm);

        // Going back home from ThamNgoForm empties the picker's list, unlike the handover to the
        // picker above.
        game.Do("click ThamNgoForm OnBackClick");
        Assert.Equal(FormName.HomeForm, gm.ActiveForm);
        Assert.Empty(picker.listSelected);
    }

    [Fact]
    public void TheSameFormAgainDoesNothingButForceActiveFormRerunsIt()
    {
        using var game = new GameSession();
        game.WaitFor("== form LoginForm ==");
        game.Do("type LoginForm.accountInput someone");
        // Assigning LoginForm while it is already active keeps the typed account text.
        GameManager.Instance.ActiveForm = FormName.LoginForm;
        Assert.Contains("accountInput [input]: someone", game.Show());

        // The forced switch clears the input, yet LastForm still reads StartForm rather than
        // LoginForm.
        GameManager.Instance.ForceActiveForm(FormName.LoginForm);
        Assert.DoesNotContain("someone", game.Show());
        Assert.Equal(FormName.StartForm, GameManager.Instance.LastForm);
    }
}
