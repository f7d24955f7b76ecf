using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Word = Microsoft.Office.Interop.Word;

namespace BuildPaper_PA1
{
    public partial class BaseModule
    {
        public static int RefreshScoStp(SubTitInfo sub, string score, string step = null) { throw new NotImplementedException("model: pending"); }
        public static void InitSubTitInfo(SubTitInfo sub, params int[] blankstyle) { throw new NotImplementedException("model: pending"); }
        public static void InitSubTitInfo(SubTitInfo sub, int tit1seri, string tit2seri, string score, string step, int type, int charnums = 0, TitInfo tit = null) { throw new NotImplementedException("model: pending"); }
        public static void RefreshCharnums(SubTitInfo sub, int charnums) { throw new NotImplementedException("model: pending"); }
        public static void RefreshAns(SubTitInfo sub, string ans) { throw new NotImplementedException("model: pending"); }
        public static void RefreshMultisel(int tit1seri) { throw new NotImplementedException("model: pending"); }
        public static bool SubListIsAns() { throw new NotImplementedException("model: pending"); }
        public static void RestoreEnv(string msg, int ctl) { throw new NotImplementedException("model: pending"); }
        public static void DelAllLook() { throw new NotImplementedException("model: pending"); }
        public static void removeHightLight() { throw new NotImplementedException("model: pending"); }
        public static void InitialType() { throw new NotImplementedException("model: pending"); }
        public static void ConvertCombination2Pic(Word.Document doc) { throw new NotImplementedException("model: pending"); }
        public static void Zip(string src, string zip) { throw new NotImplementedException("model: pending"); }
        public static Bitmap getBitmap(string path) { throw new NotImplementedException("model: pending"); }
        public static Bitmap RgbToGrayScale(Bitmap bmp) { throw new NotImplementedException("model: pending"); }
        public static void to2bit(Bitmap bmp, FileStream fs, int level) { throw new NotImplementedException("model: pending"); }
        public float getLineHight() { throw new NotImplementedException("model: pending"); }
        public void ProtectPartialDoc(int paperIdx, Word.Document doc) { throw new NotImplementedException("model: pending"); }
        public bool Insert4StuNum(string docName, string qrPng, int stuNums, int paperIdx, Word.Document doc) { throw new NotImplementedException("model: pending"); }
        public void LockPaperMsg(Word.Table table, int stuNums) { throw new NotImplementedException("model: pending"); }
        public void InsertAIbox(string tit1tit2seri, int mode, SubTitInfo sub, Word.Document doc) { throw new NotImplementedException("model: pending"); }
        public void RemoveOriBox(string tit1tit2seri, int titSty) { throw new NotImplementedException("model: pending"); }
    }
}
