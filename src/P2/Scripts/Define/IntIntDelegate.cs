public delegate void IntIntDelegate(int id, int num);
