/*
 * Lists every predict config entry as a PredictCardVC, with unmet missions first in config order
 * and met ones moved to the end. Refresh runs on each enable and needs a loaded record. Met
 * entries are gathered in predist, which OnDisable clears so that a later enable does not add them
 * twice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PredictVC : MonoBehaviour
{
    public UIItemAlloter alloter;
    [HideInInspector]
    public List<class_Config_Predict_hx.class_Entry_hx> predist = new List<class_Config_Predict_hx.class_Entry_hx>();
    [HideInInspector]
    public List<class_Config_Predict_hx.class_Entry_hx> startlist = new List<class_Config_Predict_hx.class_Entry_hx>();

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnEnable()
    {

        Refresh();
    }

    private void OnDisable()
    {
        predist.Clear();
    }

    void Refresh()
    {
        if (RecordManager.rec == null)
        {
            return;
        }

       
        var predict = ConfigManager.Inst.config_Predict.array;

        alloter.ResetAllItems();
        foreach (var cfg in predict)
        {
            
                var item = alloter.MakeNewItem();
            var predictcard = item.GetComponent<PredictCardVC>();

            predictcard.SetData(cfg);
            // A met card's first slot is hidden, and a fresh card for the same entry is added in
            // the second loop. This is what places met missions after the unmet ones.
            if (predictcard.Isend)
            {
                predist.Add(cfg);
                item.SetActive(false);
            }
            else
            {
                predictcard.SetData(cfg);
            }
            
        }
        foreach (var cfg in predist)
        {
           
                var item = alloter.MakeNewItem();
                var predictcard = item.GetComponent<PredictCardVC>();
            predictcard.SetData(cfg);
           

        }
    }
}
