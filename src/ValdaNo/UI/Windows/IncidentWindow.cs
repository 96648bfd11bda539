/*
 * Shows an incident stage given through Bind. On enable, for a root stage, it fills the date,
 * image, title and description, formatting the texts with the studio, CEO and target movie names.
 * It also builds one IncidentChoicePanel per direct child stage. Picking a choice records its id,
 * and the next button enables once a choice exists or when there are none. Confirming destacks the
 * window and resolves the incident with the chosen id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FuseBox;
using WelraNix.Quests;
using WelraNix.Incidents;
using ValdaNo.Localization;
using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.Research;

namespace ValdaNo.UI {
public class IncidentWindow : MonoBehaviour
{
	// Fields
	//-------

    public GuiWindow            guiWindow;

     [Space]
    public RectTransform        choices;
    public ToggleGroup          group;
    public IncidentChoicePanel  choicePrefab;
    public Button               nextButton;     // Click when you're done with the incident

     [Space]
    public DateWidget           date;
    public ImageWidget          image;
    public LocTextWidget        title;
    public LocTextWidget        desc;   // Describes the incident itself

     string choiceId;
     Stage  stage;
     bool   hasChoices;


	// Implementation
	//---------------

    private void SetChoiceId(string id)
    {
        choiceId = id;
        // After the first pick the group no longer lets all toggles go off, so a choice cannot be
        // cleared once made.
        group.allowSwitchOff = false;
    }

    public void OnConfirmCmd()
    {
        // Destack the incident so another immediate one can be stacked
        guiWindow.Destack();
        IncidentSvc.I.ResolveIncident(stage.quest, choiceId);
    }


    private void Update()
    {
        // Polled every frame: when there are choices, the button stays disabled until SetChoiceId
        // has stored an id.
        nextButton.interactable = !hasChoices || choiceId.IsFilled();
    }

    public void Bind(Stage stage)
    {
        this.stage = stage;
    }


    public void OnEnable()
    {
        // Only depth 0 stages are incidents; for any other bound stage the window keeps its
        // previous content.
        if (stage.depth != 0)
            return;

        choiceId = null;
        group.allowSwitchOff = true;
        date.Set(GameTimeSvc.I.current);

        date.Set(GameTimeSvc.I.current);

var movie = IncidentSvc.I.GetMovieTarget(stage.quest);
var studioName = Game.studio.name;
var ceoName = StaffSvc.I[StaffSvc.I.GetByRole("ceo").First()].name;
var movieTitle = movie?.title;
// Movie-related names are null when the incident has no target movie; all six are passed in the
// same order as format arguments to every text.
var producerName = movie != null ? StaffSvc.I[movie.producerIds.First()].name : null;
var directorName = movie != null ? TalentsSvc.I.DirectorName(movie.directorId) : null;
var actorName = movie != null ? TalentsSvc.I.ActorName(movie.actorLeadId) : null;

        image.Set(IncidentSvc.I.GetImageKey(stage.quest), ImgDB.ui);
        title.Set(IncidentSvc.I.GetTitleKey(stage.quest), DB.incidents, null, studioName, ceoName, movieTitle, producerName, directorName, actorName);
        desc.Set(IncidentSvc.I.GetDescKey(stage.quest), DB.incidents, null, studioName, ceoName, movieTitle, producerName, directorName, actorName);

        // Create all the choices
        choices.DestroyChildren();
        // The buffer is reused between enables and cleared before GetChildStages fills it.
        buffer.Clear();

        IncidentSvc.I.engine.GetChildStages(stage, buffer);

        hasChoices = buffer.Count > 0;

        foreach (var child in buffer)
            ShowChoice(child, studioName, ceoName, movieTitle, producerName, directorName, actorName);
    }


    public void ShowChoice(Stage stage,
        object arg01 = null, object arg02 = null, object arg03 = null, object arg04 = null, object arg05 = null, object arg06 = null )
    {
        if (stage.depth != 1)   // don't bother, we're not a direct child of the incident
            return;

        var panel = Instantiate(choicePrefab, choices);

        // The template's id, desc-key and effect-key entries are cast to strings, and SetChoiceId
        // becomes the panel's selection callback.
        panel.Set(group, (string) stage.template["id"], (string) stage.template["desc-key"], (string) stage.template["effect-key"], SetChoiceId, arg01, arg02, arg03, arg04, arg05, arg06);
    }

    private readonly List<Stage> buffer = new();
}
}
