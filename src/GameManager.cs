/*
 * Holds shared fields: a character index, a painting flag and TattooPaint.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public int selectedCharacterIndex;
    public bool inPaintingMode;
    public TattooPaint tattooPaint;
}
