/*
 * Wraps UI prefab instances for the audio quest screens. CallbackButtonWidget hooks the Button
 * under its root and, on each click, raises OnSelected with the data object it was built with.
 * AudioChoiceButtonWidget builds one from a fixed generic button prefab and labels it with the
 * choice's ButtonText. AudioQuestInfoWidget writes a quest's title and description into two named
 * Text children of an existing instance.
 */
namespace Braravex.DP {

  using System;
  using Braravex.Extensions;
  using UnityEngine;
  using UnityEngine.Events;
  using UnityEngine.UI;
  using AudioQuestInfo = Braravex.DP.AudioQuestSystem.AudioQuest;
  using AudioQuestChoiceInfo = Braravex.DP.AudioQuestSystem.AudioChoice;

  public class AudioChoiceButtonWidget : CallbackButtonWidget<AudioQuestChoiceInfo> {

    private const string BUTTON_PREFAB_PATH = "Prefabs/UI/BtnGeneric";

    public AudioChoiceButtonWidget(AudioQuestChoiceInfo data)
      : base(BUTTON_PREFAB_PATH, data) {

      Text txtButton = this.Root.FindComponent<Text>();

      txtButton.text = data.ButtonText;
    }
  }

  public class AudioQuestInfoWidget : UIWidget {

    private Text txtTitle;
    private Text txtInfo;

    public AudioQuestInfoWidget(RectTransform rootInstance)
      : base(rootInstance) {

      this.txtTitle = this.Root.FindComponent<Text>("TxtTitle");
      this.txtInfo = this.Root.FindComponent<Text>("TxtInfo");
    }

    public void SetAudioQuest(AudioQuestInfo quest) {
      this.txtTitle.text = quest.Title;
      this.txtInfo.text = quest.Description;
    }
  }

  public class CallbackButtonWidget<TData> : UIWidget {

    private readonly TData data;

    public event Action<TData> OnSelected;

    /// <summary>
    /// The three constructors differ only in how the base widget gets its root: a prefab path, a
    /// prefab object or an already placed instance.
    /// </summary>
    public CallbackButtonWidget(string rootPrefabPath, TData data)
      : base(rootPrefabPath) {

      this.data = data;

      this.InitializeCallback();
    }
    public CallbackButtonWidget(GameObject rootPrefab, TData data)
      : base(rootPrefab) {

      this.data = data;

      this.InitializeCallback();
    }
    public CallbackButtonWidget(RectTransform rootInstance, TData data)
      : base(rootInstance) {

      this.data = data;

      this.InitializeCallback();
    }

    private void InitializeCallback() {
      Button btn = this.Root.FindComponent<Button>();
      btn.onClick.AddListener(this.HandleOnBtnPressed);
    }

    /// <summary>
    /// The data is read at click time; with no subscribers a click does nothing.
    /// </summary>
    private void HandleOnBtnPressed() {
      if (this.OnSelected != null) { OnSelected(this.data); }
    }
  }

}
