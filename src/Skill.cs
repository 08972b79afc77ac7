/*
 * Abstract base for skills. Subclasses supply a name setter and getter, a power usage string, and
 * an execute method that takes a GameObject and returns one.
 */
using UnityEngine;

public abstract class Skill {

    public abstract void setSkillName (string value);
    public abstract string getSkillName ();
    public abstract string getPowerUsage ();
    public abstract GameObject execute (GameObject refer);

}
