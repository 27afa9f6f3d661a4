using System;
using XLua;

/// <summary>
/// One XGSR event as the server lists it (RecordManager.xgsrEventMap, by event_id).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_XgsrEvent_hx
{
    [Hotfix]
    [Serializable]
    public class class_EventTime_hx
    {
        public long start_ts;
        public long close_ts;
    }

    public string event_id;
    public string event_template_id;
    public bool is_open;
    public long boss_hp;
    public class_EventTime_hx xgsrEventTime = new class_EventTime_hx();

    /// <summary>
    /// The template row of this event, or null when the template is not in config.
    /// </summary>
    public class_Config_XGSR_Main_hx.class_Entry_hx GetEventTemplateConfig()
    {
        return ConfigManager.Inst.config_xgsr_main.Find(event_template_id);
    }
}
