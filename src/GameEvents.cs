/*
 * Works as a program-wide static publish and subscribe hub. Each entry pairs a delegate type that
 * fixes the payload, a static event that other classes join with += and leave with -=, and a
 * static method that raises that event. Callers never reach each other directly: one side calls
 * the raising method, and the handlers subscribed at that moment run synchronously, in
 * subscription order, before that method returns. Events keep no record of past raises, so a
 * handler added after a raise never sees it.
 */
using System;
using UnityEngine;
using static GameEvents;
using static GameManager;

public class GameEvents
{
    /// <summary>
    /// Outside this class an event can only be added to or removed from, not raised or cleared,
    /// which is why each one has a public raising method below. Being static, each event keeps its
    /// handlers, and the objects they belong to, referenced until they are removed.
    /// </summary>
    public static event OnEndPlayingVideoEvent OnEndPlayingVideo;
    public static event OnSoundEmitterAwakeEvent OnSoundEmitterAwake;
    public static event OnStopLookAtTargetDuringDialogueEvent OnStopLookAtTargetDuringDialogue;
    public static event OnLookAtTargetDuringDialogueEvent OnLookAtTargetDuringDialogue;
    public static event OnChangeObjectEvent OnChangeObject;
    public static event OnEnableVeilEvent OnEnableVeil;
    public static event OnCallManagingTerrainCollidersEvent OnCallManagingTerrainColliders;
    public static event OnCallCutsceneEvent OnCallCutscene;
    public static event OnEndShowingCutsceneImageEvent OnEndShowingCutsceneImage;
    public static event OnEndHidingCutsceneImageEvent OnEndHidingCutsceneImage;
    public static event OnTriggerPlaceEvent OnTriggerPlace;
    public static event OnCallCollectablesMenuEvent OnCallCollectablesMenu;
    public static event OnCloseSoundSettingsMenuEvent OnCloseSoundSettingsMenu;
    public static event OnConfirmationButtonClickEvent OnConfirmationButtonClick;
    public static event OnStartPlayingAnimEvent OnStartPlayingAnim;
    public static event OnEndedMilkProductionEvent OnEndedMilkProduction;
    public static event OnCollectItemEvent OnCollectedItem;
    public static event OnChangeNpcAnimationStateEvent OnChangeNpcAnimationState;
    public static event OnChangeNpcPositionsEvent OnChangeNpcPosition;
    public static event OnNPCStartFollowingEvent OnNPCStartFollowing;
    public static event OnTimePassedStatEvent OnTimePassed;
    public static event OnStatUpdateEvent OnStatUpdate;
    public static event OnAboveStatEvent OnAboveStat;
    public static event OnUnderStatEvent OnUnderStat;
    public static event OnDistWalkedEvent OnDistWalked;
    public static event OnStatFullEvent OnStatFull;
    public static event OnPeriodChangedEvent OnTimePeriodChange;
    public static event OnHourChageEvent OnHourPass;
    public static event OnMinuteChangeEvent OnMinutePass;
    public static event OnTrapMinuteChangeEvent OnTrapMinutePass;
    public static event OnPassHoursFast OnFastForwardHours;
    public static event OnLoadXMLCraftEvent OnLoadXMLCraft;
    public static event OnLoadXMLItemsEvent OnLoadXMLItems;
    public static event OnLoadSaveEvent OnLoadSave;
    public static event OnEndGame EndGameEvent;
    public static event OnLoadGameEvent OnLoadGame;
    public static event OnLoadSaveInfosEvent OnLoadSaveInfos;
    public static event OnSetSaveDataEvent OnSetSaveData;
    public static event OnSaveGameEvent OnSaveGame;
    public static event OnQuestCompleteEvent OnQuestComplete;
    public static event OnGetQuestEvent OnGetQuest;
    public static event OnConsumeItemEvent OnConsumeItem;
    public static event OnGetItemEvent OnGetItem;
    public static event OnEnableRecipeEvent OnEnableRecipe;
    public static event OnRemoveItemEvent OnRemoveItem;
    public static event OnBreakItemEvent OnBreakItem;
    public static event OnTalkEvent OnTalk;
    public static event OnInteractEvent OnInteract;
    public static event OnEnteredNewLocation OnEnterLocation;
    public static event OnSendQuestTriggerEvent OnQuestTrigger;
    public static event OnCraftEvent OnCraft;
    public static event OnEndDiggingEvent OnEndDigging;
    public static event OnStateChangedEvent OnStateChanged;
    public static event OnActionEvent OnAction;
    public static event OnEndCutEvent OnEndCut;
    public static event OnEndActionEvent OnEndAction;
    public static event OnSetPlayerPosEvent OnSetPlayerPos;
    public static event OnStartCraftingPlacementAnimEvent OnStartCraftingPlacementAnim;
    public static event OnOpenChestEvent OnOpenChest;
    public static event OnActivateBenchsEvent OnActivateBenchs;
    public static event OnChangeAridityLevelEvent OnChangeAridityLevel;
    public static event OnStopPlayerEvent OnStopPlayer;
    public static event OnPhraseEndedEvent OnPhraseEnded;
    public static event OnFadeEndedEvent OnFadeEnded;
    public static event OnExitDialogueEvent OnExitDialogue;
    public static event OnBeginDialogueEvent OnBeginDialogue;
    public static event OnVignetteEndedEvent OnVignetteEnded;
    public static event OnCiceraThoughtEvent OnCiceraThought;
    public static event OnBeginExitingDialogueEvent OnBeginExitingDialogue;
    public static event OnSoundEndedPlayingEvent OnSoundEndedPlaying;
    public static event OnMuteEmittersEvent OnMuteEmitters;
    public static event OnGameEndedEvent OnGameEnded;
    public static event OnPlayCurrentParticle OnPlayCurrentParticleHandler;
    public static event OnPlayCurrentPieceAnimationParticle OnPlayCurrentPieceAnimationParticleHandler;
    public static event OnControlsOffOnEvent OnControlsOffOn;
    public static event OnStartCinematicEvent OnStartCinematic;
    public static event OnEndCinematicEvent OnEndCinematic;
    public static event OnEndLoadCinematicsXMLEvent OnEndLoadCinematicsXML;
    public static event OnEndCreateAssetsEvent OnEndCreateAssets;
    public static event OnSetActiveSaveSpotEvent OnSetActiveSaveSpot;
    public static event OnEnableCollectableTreasureEvent OnEnableCollectableTreasure;
    public static event OnEndCutsceneEvent OnEndCutscene;
    public static event OnNextStepCallEvent OnNextStepCall;
    public static event OnChangeStepEvent OnChangeStep;
    public static event OnEndBeginningAnimEvent OnEndBeginningAnim;
    public static event OnChangeLanguageEvent OnChangeLanguage;
    public static event OnChangeStateCursorEvent OnChangeStateCursor;
    public static event OnJoystickValueChangedEvent OnJoystickValueChanged;
    public static event OnResolutionChangedEvent OnResolutionChanged;

    /// <summary>
    /// Declared apart from the block above and raised by RespawnOnDeathOfPlayerEventFirer.
    /// </summary>
    public static event RespawnOnDeathOfPlayerEvent RespawnOnDeathOfPlayer;

    /// <summary>
    /// An event field is null while it has no handlers, and calling it then would throw
    /// NullReferenceException; the null check before every call in this class turns such a raise
    /// into a no-op. If a handler throws, the exception reaches the caller of the raising method
    /// and later handlers are skipped.
    /// </summary>
    public delegate void OnEndPlayingVideoEvent(string videoName);
    public static void EndPlayingVideo(string videoName)
    {
        if (OnEndPlayingVideo != null) OnEndPlayingVideo(videoName);
    }

    /// <summary>
    /// Despite its name, this method adds nothing to any list; it only passes the emitter to
    /// whichever handlers are subscribed to OnSoundEmitterAwake.
    /// </summary>
    public delegate void OnSoundEmitterAwakeEvent(SoundEmitterImproved soundEmitter);
    public static void AddSoundEmitterToManagerList(SoundEmitterImproved soundEmitter)
    {
        if (OnSoundEmitterAwake != null) OnSoundEmitterAwake(soundEmitter);
    }

    /// <summary>
    /// The head is identified only by this plain string, which is forwarded unchanged, so handlers
    /// have nothing else to tell which head is meant.
    /// </summary>
    public delegate void OnStopLookAtTargetDuringDialogueEvent(string headOwner);
    public static void StopLookAtTargetOnDialogue(string headOwner)
    {
        if (OnStopLookAtTargetDuringDialogue != null) OnStopLookAtTargetDuringDialogue(headOwner);
    }

    /// <summary>
    /// Uses the same string key as StopLookAtTargetOnDialogue plus the Transform to turn towards; a
    /// null target is forwarded as is.
    /// </summary>
    public delegate void OnLookAtTargetDuringDialogueEvent(string headOwner, Transform target);
    public static void LookAtTargetOnDialogue(string headOwner, Transform target)
    {
        if (OnLookAtTargetDuringDialogue != null) OnLookAtTargetDuringDialogue(headOwner, target);
    }

    /// <summary>
    /// indexObj is passed on with no range check, so each handler must guard against an index
    /// outside its own collection.
    /// </summary>
    public delegate void OnChangeObjectEvent(string name, int indexObj);
    public static void ChangeObject(string name, int indexObj) {
        if (OnChangeObject != null) OnChangeObject(name, indexObj);
    }

    public delegate void OnEnableVeilEvent();
    public static void EnableVeil()
    {
        if (OnEnableVeil != null) OnEnableVeil();
    }

    public delegate void OnCallManagingTerrainCollidersEvent();
    public static void CallManagingColliders()
    {
        if (OnCallManagingTerrainColliders != null) OnCallManagingTerrainColliders();
    }

    /// <summary>
    /// The cutscene index and the setPlayingState flag reach the handlers unchanged; choosing and
    /// validating the cutscene is left to them.
    /// </summary>
    public delegate void OnCallCutsceneEvent(int index, bool setPlayingState);
    public static void CallCutscene(int index, bool setPlayingState)
    {
        if (OnCallCutscene != null) OnCallCutscene(index, setPlayingState);
    }

    public delegate void OnEndShowingCutsceneImageEvent();
    public static void EndShowingCutsceneImage()
    {
        if (OnEndShowingCutsceneImage != null) OnEndShowingCutsceneImage();
    }

    /// <summary>
    /// Paired with EndShowingCutsceneImage above; this half carries an endGame flag that the
    /// showing half does not.
    /// </summary>
    public delegate void OnEndHidingCutsceneImageEvent(bool endGame);
    public static void EndHidingCutsceneImage(bool endGame)
    {
        if (OnEndHidingCutsceneImage != null) OnEndHidingCutsceneImage(endGame);
    }

    /// <summary>
    /// Any check that triggerWithoutCheck skips lives in the handlers; this method only forwards
    /// both values.
    /// </summary>
    public delegate void OnTriggerPlaceEvent(int placeId, bool triggerWithoutCheck);
    public static void TriggerPlace(int placeId, bool triggerWithoutCheck)
    {
        if (OnTriggerPlace != null) OnTriggerPlace(placeId, triggerWithoutCheck);
    }

    public delegate void OnCallCollectablesMenuEvent();
    public static void CallCollectablesMenu() {
        if (OnCallCollectablesMenu != null) OnCallCollectablesMenu();
    }

    public delegate void OnCloseSoundSettingsMenuEvent();
    public static void CloseSoundSettingsMenu() {
        if (OnCloseSoundSettingsMenu != null) OnCloseSoundSettingsMenu();
    }

    /// <summary>
    /// indexButton is forwarded without any bounds check.
    /// </summary>
    public delegate void OnConfirmationButtonClickEvent(int indexButton);
    public static void ClickConfirmationButton(int indexButton)
    {
        if (OnConfirmationButtonClick != null) OnConfirmationButtonClick(indexButton);
    }

    /// <summary>
    /// The camera events below are declared next to their delegates rather than in the block at the
    /// top, and their raising methods follow after them.
    /// </summary>
    public delegate void OnSetCameraEffectPropertyEvent(string effect, string property, string value);
    public static event OnSetCameraEffectPropertyEvent OnSetCameraEffectProperty;

    public delegate void OnShakeCameraEvent();
    public static event OnShakeCameraEvent OnShakeCamera;

    public delegate void OnChangeCameraSettingsEvent();
    public static event OnChangeCameraSettingsEvent OnChangeCameraSettings;

    public delegate void OnCameraFocusObjectEvent(string objName, bool focus);
    public static event OnCameraFocusObjectEvent OnCameraFocusObject;

    public static void CameraFocusObj(string objName, bool focus)
    {
        if (OnCameraFocusObject != null) OnCameraFocusObject(objName, focus);
    }

    /// <summary>
    /// All three values travel as strings, so any conversion of value to a number or colour happens
    /// in the handlers.
    /// </summary>
    public static void SetCameraEffectProperty(string effect, string property, string value)
    {
        if (OnSetCameraEffectProperty != null) OnSetCameraEffectProperty(effect, property, value);
    }

    public static void UpdateCameraSettings()
    {
        if (OnChangeCameraSettings != null) OnChangeCameraSettings();
    }

    /// <summary>
    /// Here the On-prefixed name is the delegate type, while the event is
    /// OnPlayCurrentParticleHandler and the raising method ends in Firer; the piece-animation
    /// particle below uses the same naming.
    /// </summary>
    public delegate void OnPlayCurrentParticle();
    public static void OnPlayCurrentParticleFirer()
    {
        if (OnPlayCurrentParticleHandler != null) OnPlayCurrentParticleHandler();
    }

    public delegate void OnPlayCurrentPieceAnimationParticle();
    public static void OnPlayCurrentPieceAnimationParticleFirer()
    {
        if (OnPlayCurrentPieceAnimationParticleHandler != null) OnPlayCurrentPieceAnimationParticleHandler();
    }

    public static void ShakeCamera()
    {
        if (OnShakeCamera != null) OnShakeCamera();
    }

    /// <summary>
    /// Its delegate, OnResolutionChangedEvent, is declared further down, next to
    /// RespawnOnDeathOfPlayerEvent.
    /// </summary>
    public static void ChangeResolution()
    {
        if(OnResolutionChanged != null) OnResolutionChanged();
    }

    /// <summary>
    /// The parameter is named plug here and plugged in the delegate; the same value is passed
    /// through.
    /// </summary>
    public delegate void OnJoystickValueChangedEvent(bool plugged);
    public static void PlugJoystick(bool plug)
    {
        if (OnJoystickValueChanged != null) OnJoystickValueChanged(plug);
    }

    /// <summary>
    /// The hide flag is forwarded unchanged, so what true and false do to the cursor is decided by
    /// the handlers.
    /// </summary>
    public delegate void OnChangeStateCursorEvent(bool hide);
    public static void HideCursor(bool hide) {
        if (OnChangeStateCursor != null) OnChangeStateCursor(hide);
    }

    public delegate void OnChangeLanguageEvent();
    public static void ChangeLanguage() {
        if (OnChangeLanguage != null) OnChangeLanguage();
    }

    public delegate void OnEndBeginningAnimEvent(PlayerControls.ActionType act);
    public static void EndBeginningAnim(PlayerControls.ActionType act) {
        if (OnEndBeginningAnim != null) OnEndBeginningAnim(act);
    }

    /// <summary>
    /// ChangeStep names the step explicitly, while CallNextStep below sends no number and leaves
    /// the choice of next step to the handlers.
    /// </summary>
    public delegate void OnChangeStepEvent(int step);
    public static void ChangeStep(int step) {
        if (OnChangeStep != null) OnChangeStep(step);
    }

    public delegate void OnNextStepCallEvent();
    public static void CallNextStep() {
        if (OnNextStepCall != null) OnNextStepCall();
    }

    public delegate void OnEndCutsceneEvent();
    public static void EndCutscene() {
        if (OnEndCutscene != null) OnEndCutscene();
    }

    /// <summary>
    /// A default on a delegate parameter applies only when the delegate itself is invoked without
    /// that argument. This raiser always passes willSave, so handlers receive the caller's value,
    /// which is true unless given.
    /// </summary>
    public delegate void OnEnableCollectableTreasureEvent(int id, bool willSave = true);
    public static void EnableCollectableTreasure(int id, bool willSave = true) {
        if (OnEnableCollectableTreasure != null) OnEnableCollectableTreasure(id, willSave);
    }

    public delegate void OnSetActiveSaveSpotEvent();
    public static void SetActiveSaveSpot() {
        if (OnSetActiveSaveSpot != null) OnSetActiveSaveSpot();
    }

    public delegate void OnEndCreateAssetsEvent();
    public static void EndCreateAssets() {
        if (OnEndCreateAssets != null) OnEndCreateAssets();
    }


    /// <summary>
    /// The raiser is called UpdateStat, but the event it raises is OnTimePassed, and handlers must
    /// subscribe to that event.
    /// </summary>
    public delegate void OnTimePassedStatEvent();
    public static void UpdateStat()
    {
        if (OnTimePassed != null) OnTimePassed();
    }

    /// <summary>
    /// item defaults to null, so a raise without an argument reaches handlers with a null item, and
    /// each handler must allow for that.
    /// </summary>
    public delegate void OnCollectItemEvent(InteractableITEM item);
    public static void CollectItem(InteractableITEM item = null)
    {
        if (OnCollectedItem != null) OnCollectedItem(item);
    }

    public delegate void OnEndedMilkProductionEvent(Cow cow);
    public static void EndMilkProduction(Cow cow)
    {
        if (OnEndedMilkProduction != null) OnEndedMilkProduction(cow);
    }

    /// <summary>
    /// duration is forwarded unchecked, so a zero or negative value reaches the handlers as is.
    /// </summary>
    public delegate void OnStartPlayingAnimEvent(float duration);
    public static void StartPlayingAnim(float duration)
    {
        if (OnStartPlayingAnim != null) OnStartPlayingAnim(duration);
    }

    public delegate void OnChangeNpcAnimationStateEvent(string id, int state);
    public static void ChangeNPCAnimationState(string id, int state)
    {
        if (OnChangeNpcAnimationState != null) OnChangeNpcAnimationState(id, state);
    }

    /// <summary>
    /// Only the rotation about the Y axis is carried, as one float, alongside the NPC's id string
    /// and position.
    /// </summary>
    public delegate void OnChangeNpcPositionsEvent(string id, Vector3 position, float yRotation);
    public static void ChangeNPCPosition(string id, Vector3 position, float yRotation)
    {
        if (OnChangeNpcPosition != null) OnChangeNpcPosition(id, position, yRotation);
    }

    /// <summary>
    /// save defaults to false both here and on the raiser, and the raiser always passes it on.
    /// </summary>
    public delegate void OnNPCStartFollowingEvent(string id, bool save = false);

    public static void StartFollowingPlayer(string id, bool save = false)
    {
        if (OnNPCStartFollowing != null) OnNPCStartFollowing(id, save);
    }

    /// <summary>
    /// smooth defaults to true, so a plain DisplayStats() call sends true to the handlers.
    /// </summary>
    public delegate void OnStatUpdateEvent(bool smooth = true);
    public static void DisplayStats(bool smooth = true)
    {
        if (OnStatUpdate != null) OnStatUpdate(smooth);
    }

    /// <summary>
    /// The positive and negative alerts name the stat by int, while TriggerStatFull below names it
    /// by string, so handlers of the two kinds do not share one key type.
    /// </summary>
    public delegate void OnAboveStatEvent(int stat);
    public static void TriggerPositiveStatAlert(int stat)
    {
        if (OnAboveStat != null) OnAboveStat(stat);
    }

    public delegate void OnUnderStatEvent(int stat);
    public static void TriggerNegativeStatAlert(int stat)
    {
        if (OnUnderStat != null) OnUnderStat(stat);
    }

    public delegate void OnStatFullEvent(String stat);
    public static void TriggerStatFull(string stat)
    {
        if (OnStatFull != null) OnStatFull(stat);
    }

    /// <summary>
    /// The period arrives as a bare int, and what each value means is up to the handlers.
    /// </summary>
    public delegate void OnPeriodChangedEvent(int type);
    public static void ChangePeriod(int type)
    {
        if (OnTimePeriodChange != null) OnTimePeriodChange(type);
    }

    /// <summary>
    /// Hour, minute and trap-minute ticks are three separate events. Raising PassMinute does not
    /// raise trapPassMinute or PassHour, so the code that advances time must call each one it
    /// needs.
    /// </summary>
    public delegate void OnHourChageEvent();
    public static void PassHour()
    {
        if (OnHourPass != null) OnHourPass();
    }

    public delegate void OnMinuteChangeEvent();
    public static void PassMinute()
    {
        if (OnMinutePass != null) OnMinutePass();
    }

    public delegate void OnTrapMinuteChangeEvent();
    public static void trapPassMinute()
    {
        if (OnTrapMinutePass != null) OnTrapMinutePass();
    }

    /// <summary>
    /// Raises OnDistWalked rather than an event named after the stat; handlers get the distance and
    /// whether it was covered while running.
    /// </summary>
    public delegate void OnDistWalkedEvent(float distWalked, bool running);
    public static void UpdateFadigueStat(float distWalked, bool running)
    {
        if (OnDistWalked != null) OnDistWalked(distWalked, running);
    }

    public delegate void OnPassHoursFast();
    public static void FastForwardHours()
    {
        if (OnFastForwardHours != null) OnFastForwardHours();
    }

    public delegate void OnEndDiggingEvent();
    public static void EndDigging()
    {
        if (OnEndDigging != null) OnEndDigging();
    }


    /// <summary>
    /// These load-finished signals are not stored. A handler that subscribes after
    /// FinishLoadXmlCraft or FinishLoadXmlItems has run is never told, so it must subscribe before
    /// loading ends.
    /// </summary>
    public delegate void OnLoadXMLCraftEvent();
    public static void FinishLoadXmlCraft()
    {
        if (OnLoadXMLCraft != null) OnLoadXMLCraft();
    }

    public delegate void OnLoadXMLItemsEvent();
    public static void FinishLoadXmlItems()
    {
        if (OnLoadXMLItems != null) OnLoadXMLItems();
    }

    public delegate void OnOpenChestEvent();
    public static void OpenChest()
    {
        if (OnOpenChest != null) OnOpenChest();
    }

    /// <summary>
    /// EndedLoadingSave raises OnLoadSave, while LoadGame below raises the separate OnLoadGame
    /// event.
    /// </summary>
    public delegate void OnLoadSaveEvent();
    public static void EndedLoadingSave()
    {
        if (OnLoadSave != null) OnLoadSave();
    }

    /// <summary>
    /// EndGame raises EndGameEvent, which is a different event from OnGameEnded, raised by
    /// GameEnded near the end of the class; subscribing to one does not catch the other.
    /// </summary>
    public delegate void OnEndGame();

    public static void EndGame()
    {
        if (EndGameEvent != null) EndGameEvent();
    }

    public delegate void OnLoadGameEvent();
    public static void LoadGame()
    {
        if (OnLoadGame != null) OnLoadGame();
    }

    /// <summary>
    /// FillSlots raises OnLoadSaveInfos and fills nothing itself.
    /// </summary>
    public delegate void OnLoadSaveInfosEvent();
    public static void FillSlots()
    {
        if (OnLoadSaveInfos != null) OnLoadSaveInfos();
    }

    /// <summary>
    /// autoSave here and prayed below both default to false on the delegate and the raiser, and
    /// each raiser passes its flag through.
    /// </summary>
    public delegate void OnSetSaveDataEvent(bool autoSave = false);
    public static void SetSaveData(bool autoSave=false)
    {
        if (OnSetSaveData != null) OnSetSaveData(autoSave);
    }

    public delegate void OnSaveGameEvent(bool prayed = false);
    public static void SaveGame(bool prayed = false)
    {
        if (OnSaveGame != null) OnSaveGame(prayed);
    }

    public delegate void OnQuestCompleteEvent();
    public static void CompleteQuest()
    {
        if (OnQuestComplete != null) OnQuestComplete();
    }

    public delegate void OnGetQuestEvent();
    public static void GetQuest()
    {
        if (OnGetQuest != null) OnGetQuest();
    }

    /// <summary>
    /// The hunger flag and amount go to the handlers unchanged, with no sign or range check on
    /// amount.
    /// </summary>
    public delegate void OnConsumeItemEvent(int id,bool hunger, float amount);
    public static void ConsumeItem(int id, bool hunger, float amount)
    {
        if (OnConsumeItem != null) OnConsumeItem(id,hunger,amount);
    }

    /// <summary>
    /// notify has a default of true on the raiser but not on the delegate, so handlers always
    /// receive an explicit value.
    /// </summary>
    public delegate void OnGetItemEvent(int id,int quantity,bool notify);
    public static void GetItem(int id,int quantity,bool notify=true)
    {
        if (OnGetItem != null) OnGetItem(id,quantity,notify);
    }

    /// <summary>
    /// Unlike GetItem, notify has no default here, and every caller must supply it.
    /// </summary>
    public delegate void OnEnableRecipeEvent(int id, bool notify);
    public static void EnableRecipe(int id,bool notify)
    {
        if (OnEnableRecipe != null) OnEnableRecipe(id,notify);
    }

    /// <summary>
    /// Carries no id, so handlers cannot learn from the event which item was removed.
    /// </summary>
    public delegate void OnRemoveItemEvent();
    public static void RemoveItem()
    {
        if (OnRemoveItem != null) OnRemoveItem();
    }

    public delegate void OnBreakItemEvent(int id);
    public static void BreakItem(int id)
    {
        if (OnBreakItem != null) OnBreakItem(id);
    }

    /// <summary>
    /// String here is System.String, brought in by using System, and is the same type as string.
    /// The four events that follow each carry a single text payload.
    /// </summary>
    public delegate void OnTalkEvent(String t);
    public static void Talk(String t)
    {
        if (OnTalk != null) OnTalk(t);
    }

    public delegate void OnInteractEvent(String t);
    public static void Interact(String t)
    {
        if (OnInteract != null) OnInteract(t);
    }

    public delegate void OnSendQuestTriggerEvent(String t);
    public static void SendQuestTrigger(string t)
    {
        if (OnQuestTrigger != null) OnQuestTrigger(t);
    }

    public delegate void OnEnteredNewLocation(String l);
    public static void EnterNewLocation(String l)
    {
        if (OnEnterLocation != null) OnEnterLocation(l);
    }

    /// <summary>
    /// Calling Invoke on the event has the same effect as the direct calls used elsewhere.
    /// </summary>
    public delegate void OnCraftEvent(Item item);
    public static void Craft(Item craftedItem)
    {
        if (OnCraft != null) OnCraft.Invoke(craftedItem);
    }

    public delegate void OnResolutionChangedEvent();

    public delegate void RespawnOnDeathOfPlayerEvent();
    public static void RespawnOnDeathOfPlayerEventFirer()
    {
        if (RespawnOnDeathOfPlayer != null) RespawnOnDeathOfPlayer();
    }

    /// <summary>
    /// Notifications have separate end events for the synchronous and asynchronous kinds, and two
    /// start events: one carries the whole Notification and the other only its type.
    /// </summary>
    public delegate void OnSynchronousNotificationEvent();
    public static event OnSynchronousNotificationEvent OnSynchronousNotificationEnded;

    public delegate void OnAsynchronousNotificationEvent();
    public static event OnAsynchronousNotificationEvent OnAsynchronousNotificationEnded;

    public delegate void OnNotificationStartedEvent(TooltipAndPopUpManager.Notification notification);
    public static event OnNotificationStartedEvent OnNotificationStarted;

    public delegate void OnSynchronousNotificationStartedEvent(TooltipAndPopUpManager.notificationType notificationType);
    public static event OnSynchronousNotificationStartedEvent OnSynchronousNotificationStarted;

    public static void NotifySynchronousNotificationEnd()
    {
        if (OnSynchronousNotificationEnded != null) OnSynchronousNotificationEnded();
    }
    
    public static void NotifyAsynchronousNotificationEnd()
    {
        if (OnAsynchronousNotificationEnded != null) OnAsynchronousNotificationEnded();
    }

    /// <summary>
    /// Despite Synchronous in its name, this raises OnNotificationStarted with the full
    /// notification, not OnSynchronousNotificationStarted; that one is raised by
    /// StartSynchronousNotification with just the type.
    /// </summary>
    public static void NotifySynchronousNotification(TooltipAndPopUpManager.Notification notification)
    {
        if (OnNotificationStarted != null) OnNotificationStarted(notification);
    }

    public static void StartSynchronousNotification(TooltipAndPopUpManager.notificationType notificationType)
    {
        if(OnSynchronousNotificationStarted != null) OnSynchronousNotificationStarted(notificationType);
    }

    /// <summary>
    /// The event for this delegate is declared in the top block and raised by GameEnded below.
    /// </summary>
    public delegate void OnGameEndedEvent();

    /// <summary>
    /// The new GameManager.States value is forwarded as is.
    /// </summary>
    public delegate void OnStateChangedEvent(GameManager.States state);
    public static void ChangeState(GameManager.States state)
    {
        if (OnStateChanged != null) OnStateChanged(state);
    }

    /// <summary>
    /// transform defaults to null and state to States.DoingAction, so DoAction(act) alone sends a
    /// null Transform and the DoingAction state; the delegate itself has no defaults.
    /// </summary>
    public delegate void OnActionEvent(PlayerControls.ActionType act, Transform transform, GameManager.States state);
    public static void DoAction(PlayerControls.ActionType act, Transform transform=null, GameManager.States state = States.DoingAction)
    {
        if (OnAction != null) OnAction(act, transform, state);
    }

    public delegate void OnEndCutEvent();
    public static void EndCut()
    {
        if (OnEndCut != null) OnEndCut();
    }

    /// <summary>
    /// EndAction carries only the action type, with no Transform or state.
    /// </summary>
    public delegate void OnEndActionEvent(PlayerControls.ActionType act);
    public static void EndAction(PlayerControls.ActionType act)
    {
        if (OnEndAction != null) OnEndAction(act);
    }


    public delegate void OnSetPlayerPosEvent(Vector3 pos,float yRotation);
    public static void SetPlayerPos(Vector3 pos,float yRotation)
    {
        if (OnSetPlayerPos != null) OnSetPlayerPos(pos, yRotation);
    }

    public delegate void OnStartCraftingPlacementAnimEvent();
    public static void StartCraftingPlacementAnim()
    {
        if (OnStartCraftingPlacementAnim != null) OnStartCraftingPlacementAnim();
    }

    public delegate void OnActivateBenchsEvent();
    public static void ActivateBenchs()
    {
        if (OnActivateBenchs != null) OnActivateBenchs();
    }

    /// <summary>
    /// The level arrives as a PlayerData.EnviromentModifiers value and is forwarded unchanged.
    /// </summary>
    public delegate void OnChangeAridityLevelEvent(PlayerData.EnviromentModifiers aridityLvl);
    public static void ChangeAridityLevel(PlayerData.EnviromentModifiers aridityLvl)
    {
        if (OnChangeAridityLevel != null) OnChangeAridityLevel(aridityLvl);
    }

    /// <summary>
    /// controlsOff defaults to false, so StopPlayer() with no argument sends false.
    /// </summary>
    public delegate void OnStopPlayerEvent(bool controlsOff = false);
    public static void StopPlayer(bool controlsOff = false)
    {
        if (OnStopPlayer != null) OnStopPlayer(controlsOff);
    }

    public delegate void OnPhraseEndedEvent(bool enableNext);
    public static void EndPhrase(bool enableNext)
    {
        if (OnPhraseEnded != null) OnPhraseEnded(enableNext);
    }


    /// <summary>
    /// The end of a fade is reported as an int alpha, not a float.
    /// </summary>
    public delegate void OnFadeEndedEvent(int alpha);
    public static void EndFade(int alpha)
    {
        if (OnFadeEnded != null) OnFadeEnded(alpha);
    }

    /// <summary>
    /// ExitDialogue, BeginDialogue and StartExitDialogue raise three distinct events, so raising
    /// StartExitDialogue does not also raise OnExitDialogue.
    /// </summary>
    public delegate void OnExitDialogueEvent();
    public static void ExitDialogue()
    {
        if (OnExitDialogue != null) OnExitDialogue();
    }

    public delegate void OnCiceraThoughtEvent(int id);
    public static void TriggerCiceraThought(int id)
    {
        if (OnCiceraThought != null) OnCiceraThought(id);
    }

    public delegate void OnBeginDialogueEvent();
    public static void BeginDialogue()
    {
        if (OnBeginDialogue != null) OnBeginDialogue();
    }
    
    public delegate void OnBeginExitingDialogueEvent();
    public static void StartExitDialogue()
    {
        if (OnBeginExitingDialogue != null) OnBeginExitingDialogue();
    }

    /// <summary>
    /// The delegate allows customMusic to be given, but this raiser has no such parameter and
    /// always passes string.Empty.
    /// </summary>
    public delegate void OnVignetteEndedEvent(bool dialoguing, string customMusic = "");
    public static void EndVignetteEffect(bool dialoguing)
    {
        if (OnVignetteEnded != null) OnVignetteEnded(dialoguing, string.Empty);
    }

    public delegate void OnSoundEndedPlayingEvent(Transform audioParent);
    public static void EndSoudPlaying(Transform audioParent)
    {
        if (OnSoundEndedPlaying != null) OnSoundEndedPlaying(audioParent);
    }

    public delegate void OnMuteEmittersEvent(bool mute);
    public static void MuteEmitters(bool mute)
    {
        if (OnMuteEmitters != null) OnMuteEmitters(mute);
    }
    public static void GameEnded()
    {
        if (OnGameEnded != null) OnGameEnded();
    }

    public delegate void OnStartCinematicEvent(string cinematicName);
    public static void StartCinematic(string cinematicName)
    {
        if (OnStartCinematic != null) OnStartCinematic(cinematicName);
    }

    /// <summary>
    /// value is forwarded unchanged, and the handlers decide which value turns controls off.
    /// </summary>
    public delegate void OnControlsOffOnEvent(bool value);
    public static void ControllsOffOn(bool value)
    {
        if (OnControlsOffOn != null) OnControlsOffOn(value);
    }

    public delegate void OnEndCinematicEvent();
    public static void EndCinematic()
    {
        if (OnEndCinematic != null) OnEndCinematic();
    }

    /// <summary>
    /// deletePoints is forwarded unchanged to the OnEndLoadCinematicsXML handlers.
    /// </summary>
    public delegate void OnEndLoadCinematicsXMLEvent(bool deletePoints);
    public static void EndLoadCinematics(bool deletePoints)
    {
        if (OnEndLoadCinematicsXML != null) OnEndLoadCinematicsXML(deletePoints);
    }
}
