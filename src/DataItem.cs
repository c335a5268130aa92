/*
 * Holds a named value of type T and notifies subscribers with the old and new value whenever Value
 * is assigned. Text output goes through an optional formatter. Equality, hashing and the == and !=
 * operators compare the stored value, not the holder.
 */
using System;
using UnityEngine;
/// <summary>
/// My data item.
/// </summary>
public class DataItem<T> : IDataItem {
    #region Event
    /// <summary>
    /// Whenever the value changes, Multicast delegate. 
    /// </summary>
    public delegate void OnChangeDelegate(T _oldValue, T _newValue);
    #endregion Event

    #region Members
    /// <summary>
    ///  item name id.
    /// </summary>
    private string m_name;
    /// <summary>
    /// Current value, as it is.
    /// </summary>
    private T m_value;

    /// <summary>
    /// Formatter to be used, if null default formatter will e used instead.
    /// </summary>
    public IDataItemFormatter Formatter;
    /// <summary>
    /// Delegate list will be called whenever the value changes.
    /// </summary>
    private OnChangeDelegate m_onChangeDelegateList;
    #endregion Members

    #region Operator
    /// <summary>
    /// Constructor
    /// </summary>
    public DataItem() {
    }
    /// <summary>
    /// Constructor with initial value.
    /// </summary>
    /// <param name="_startValue">default value.</param>
    public DataItem(T _startValue) {
        m_value = _startValue;
    }
    /// <summary>
    /// Constructor with initialialization
    /// </summary>
    /// <param name="_name">MemberName</param>
    /// <param name="_startValue">initial value</param>
    public DataItem(string _name, T _startValue) {
        m_name = _name;
        m_value = _startValue;
    }
    #endregion Operator

    #region Public
    /// <summary>
    /// Value change mutlicast event.
    /// </summary>
    public event OnChangeDelegate OnChangeDelegates {
        // Wrapping the private delegate lets outside code only subscribe or unsubscribe, never
        // invoke or clear the list.
        add { m_onChangeDelegateList += value; }
        remove { m_onChangeDelegateList -= value; }
    }
    /// <summary>
    /// Name id.
    /// </summary>
    public string Name {
        get {
            // Set only by the two-argument constructor, otherwise null.
            return m_name;
        }
    }
    /// <summary>
    /// Value item.
    /// </summary>
    public T Value {
        get {
            return m_value;
        }
        set {
            T old = m_value;
            m_value = value;
            // The list is null until someone subscribes, and again after the last subscriber is
            // removed.
            if (m_onChangeDelegateList != null) {
                // Every assignment fires, even when the new value equals the old one; setting 5
                // over 3 calls subscribers with (3, 5).
                m_onChangeDelegateList(old, value);
            }
        }
    }
    /// <summary>
    /// Convert to string.
    /// </summary>
    public override string ToString() {
        if (Formatter != null) {
            // A formatter, when set, takes precedence even for a null value.
            return Formatter.ToString(m_value);
        }
        // Without a formatter a null value prints as "?", a branch a non-nullable value type never
        // takes.
        return m_value == null ? "?" : m_value.ToString();
    }
    /// <summary>
    /// Equals.
    /// </summary>
    public override bool Equals(object obj) {
        // Compares the stored value with obj itself, so an item holding 4 equals the boxed int 4
        // but not another item holding 4; with a null stored value and non-null obj the call
        // throws NullReferenceException.
        return obj != null ? m_value.Equals(obj) : false;
    }
    /// <summary>
    /// GetHashCode.
    /// </summary>
    public override int GetHashCode() {
        return m_value.GetHashCode();
    }

    /// <summary>
    /// Equality operator comparing the item value with a raw value.
    /// </summary>
    /// <param name="v1">one</param>
    /// <param name="v2">two</param>
    /// <returns>true is equals</returns>
    public static bool operator ==(DataItem<T> v1, T v2) {
        // When v1 is null the result is whether v2 is null, which for a non-nullable value type T
        // is always false; otherwise the stored value's Equals decides.
        return v1 != null ? v1.m_value.Equals(v2) : (v2 == null);
    }
    /// <summary>
    /// Inequality operator comparing the item value with a raw value.
    /// </summary>
    /// <param name="v1">one</param>
    /// <param name="v2">two</param>
    /// <returns>true is not equals</returns>

    public static bool operator !=(DataItem<T> v1, T v2) {
        // Mirrors == branch by branch, negating each result.
        return (v1 != null ? !v1.m_value.Equals(v2) : (v2 != null));
    }
    #endregion Public
}
