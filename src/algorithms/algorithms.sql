-- The algorithms database; the build makes algorithms.mdb (SQLite) from it when that is missing.
CREATE TABLE algorithmInfo (ID INTEGER PRIMARY KEY, algorithmName TEXT, enabled INTEGER, algorithmType INTEGER, usedTimes INTEGER);
CREATE TABLE fileParameters (ID INTEGER PRIMARY KEY, algorithmID INTEGER, parameterName TEXT, description TEXT, defaultValue TEXT);
CREATE TABLE doubleParameters (ID INTEGER PRIMARY KEY, algorithmID INTEGER, parameterName TEXT, lowerBound REAL, upperBound REAL, description TEXT, defaultValue REAL);

INSERT INTO algorithmInfo VALUES (1, 'SCSC', 1, 1, 0);

INSERT INTO fileParameters VALUES (1, 1, 'inputFile_hm', 'human expression data', 'human_aging.txt');
INSERT INTO fileParameters VALUES (2, 1, 'inputFile_ms', 'fly expression data', 'fly_aging.txt');
INSERT INTO fileParameters VALUES (3, 1, 'genePairFile', 'orthologous gene pairs, a human gene and a fly gene a line', 'gene_pairs.txt');

INSERT INTO doubleParameters VALUES (1, 1, 'clusterNum', 1, 20, 'number of clusters', 3);
INSERT INTO doubleParameters VALUES (2, 1, 'maxIteration', 1, 1000, 'most k-means rounds', 100);
