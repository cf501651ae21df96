/*
 * Keeps an attribute's four float parts (role, equip, skill and buff) and formats their total for
 * display. value sums all four parts and divides the sum by 100 when type is 2, while baseValue
 * leaves out the buff part. For display, type -1 gives empty strings and type 2 is shown as a
 * percentage.
 */
using System;
using UnityEngine;

[System.Serializable]

public class BaseFloatAttribute {
    [SerializeField]
    private float _roleValue;
    [SerializeField]
    private float _equipValue;
    [SerializeField]
    private float _skillValue;
    [SerializeField]
    private float _buffValue;
    /// <summary>
    /// These three are kept out of Unity serialization, so only the four parts are saved; SetData
    /// likewise copies just the four parts.
    /// </summary>
    [NonSerialized]
    public int icon;
    [NonSerialized]
    public int type;
    [NonSerialized]
    public bool show;

    private const string Attri_ = "Attri_";

    public float roleValue {
        get {
            return _roleValue;
        }
        // The check only skips storing an equal value; nothing else happens. The other three
        // setters follow the same pattern.
        set {
            if (_roleValue != value) {
                _roleValue = value;
            }
        }
    }

    public float equipValue {
        get {
            return _equipValue;
        }
        set {
            if (value != _equipValue) {
                _equipValue = value;
            }
        }
    }

    public float skillValue {
        get {
            return _skillValue;
        }
        set {
            if (_skillValue != value) {
                _skillValue = value;
            }
        }
    }

    public float buffValue {
        get {
            return _buffValue;
        }
        set {
            if (_buffValue != value) {
                _buffValue = value;
            }
        }
    }

    /// <summary>
    /// 获取加成后的最后属性
    /// </summary>
    public float value {
        get {
            if (this.type == 2) {
                // For example, with type 2, a role part of 10 and an equip part of 5 give 0.15,
                // which GetNoNameString shows as "15.0%".
                return (_roleValue + _equipValue + _skillValue + _buffValue) / 100;
            }
            return _roleValue + _equipValue + _skillValue + _buffValue;
        }
    }

    public float baseValue {
        get {
            return _roleValue + _equipValue + _skillValue;
        }
    }
    
    public BaseFloatAttribute(int icon, int type, bool show)
    {
        this.icon = icon;
        this.type = type;
        this.show = show;
    }

    public void SetData(BaseFloatAttribute newAttri) {
        _roleValue = newAttri.roleValue;
        _equipValue = newAttri.equipValue;
        _skillValue = newAttri.skillValue;
        _buffValue = newAttri.buffValue;
    }

        public string GetNameKey()
        {
            // For example, icon 7 gives "Attri_7".
            return Attri_ + icon;
        }

        public string GetString(string name)
        {
            if (type == -1)
            {
                return "";
            }

            return name + GetNoNameString();
        }

        public string GetNoNameString()
        {
            return GetNoNameString(value);
        }

        public string GetNoNameString(float value)
        {
            if (type == -1)
            {
                return "";
            }

            if (type == 2)
            {
                return (value * 100).ToString("#0.0") + "%";
            }
            else if (value % 1 > 0)
            {

                return value.ToString("#0.0");
            }
            else
            {
                return value.ToString();
            }
        }
    }
